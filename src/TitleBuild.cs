/*
 * Builds a 30 by 30 grid of tile copies under parentObj at start, colored as a white and green
 * checkerboard and laid out diagonally.
 */
using UnityEngine;

public class TitleBuild : MonoBehaviour {

   public GameObject parentObj;
   public GameObject titleObj;

   public float tileWidth =0.496f;
   public float tileHeight =0.402f;

    void Start()
    {
        TitleMapBuild();
        
    }

    void Update() { }
    public void TitleMapBuild()
    {
        
       for (int i = 0; i < 30; i++)
        {
            for (int j = 0; j < 30; j++)
            {
                GameObject temp = Instantiate(titleObj);
                temp.name = "h:"+i+ "l:" + j;
                Renderer render = temp.transform.Find("linxing").GetComponent<Renderer>();
                // Opposite parity of i and j gives white and the same parity gives green, so i=1,
                // j=0 is white.
                if (j % 2 == 0) {
                    if(i % 2 == 1) {
                        render.material.color = Color.white;
                    } else {
                        render.material.color = new Color32(100, 224, 2, 255);
                    }
                } else {
                    if(i % 2 == 1) {
                        render.material.color = new Color32(100, 224, 2, 255);
                    } else {
                        render.material.color = Color.white;
                    }
                }

                temp.transform.SetParent(this.parentObj.transform,false);

                // Each i step moves half a tile toward +x and -z, and each j step toward -x and
                // -z; with the default sizes, i=0, j=0 lands at (0, 0.1, -0.201).
                temp.transform.position = new Vector3(i * tileWidth / 2 - j * tileWidth / 2, 0.1f, -((i + 1) * tileHeight / 2 + j * tileHeight / 2));
            }
        }
    }
}
