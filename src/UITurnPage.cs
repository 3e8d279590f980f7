/*
 * Each frame, including in edit mode, places the page layers from the corner's position. A fold
 * angle comes from the corner. The front page follows the corner at that angle, while the mask and
 * shadow sit on the fold line at half the angle.
 */
using UnityEngine;

[ExecuteInEditMode]//让脚本在编辑模式下执行
public class UITurnPage : MonoBehaviour {
    //角
    public Transform _Corner;
    //下层
    public Transform _Back;
    //上层
    public Transform _Front;
    //阴影
    public Transform _Shadow;
    //遮罩
    public Transform _Mask;
    RectTransform rtBack;

    void Awake()
    {
        rtBack = _Back.GetComponent<RectTransform>();
    }
    private void LateUpdate()
    {
        Vector3 v = _Corner.localPosition;
        //注意这里是-v.y,因为v.y是负的,变成适合正常数学计算
        float rad = Mathf.Atan2(v.x, -v.y);
        float angle = rad * 180 / Mathf.PI;
        float angle_1 = angle * 2;
        // The fold line passes through the midpoint between the page origin and the corner.
        _Mask.position = (transform.position + _Corner.position) * 0.5f;
        _Mask.eulerAngles = new Vector3(0, 0, angle_1 * 0.5f);
        _Front.position = _Corner.position;
        _Front.eulerAngles = new Vector3(0, 0, angle_1);
        _Shadow.position = _Mask.position;
        _Shadow.eulerAngles = new Vector3(0, 0, angle_1 * 0.5f + 270f);
        _Back.position = transform.position;
        _Back.eulerAngles = Vector3.zero;
        Vector3 rtpos = rtBack.anchoredPosition;
        rtBack.anchoredPosition = rtpos;

    }
}
