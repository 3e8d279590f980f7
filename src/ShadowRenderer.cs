/*
 * Builds a 4x4 matrix that flattens points onto the plane n·p + D = 0 along a light, as M = (P·L)I
 * − L·Pᵀ with P = (n, D) and L = (lightDir, pointFlag). A pointFlag of 0 treats lightDir as a
 * direction, and 1 treats it as a point light's position. The overload without a light reads the
 * static direction set through LightDir.
 */
using UnityEngine;

public class ShadowRenderer : MonoBehaviour
{
    private static UnityEngine.Vector3 _globalLightDir;

    public static Vector3 LightDir { set { _globalLightDir = value; } }

    /// <summary>
    /// Example: n = (0,1,0), D = 0, lightDir = (1,1,0) and pointFlag 0 give dot = 1, and (2,3,0)
    /// maps to (-1,0,0), moved along −lightDir onto y = 0.
    /// </summary>
    public static Matrix4x4 UpdateShadowMatrix(Vector3 planeNormal, float D, Vector3 lightDir, float pointFlag)
    {
        Matrix4x4 mat = Matrix4x4.identity;
        float dot = Vector3.Dot(planeNormal, lightDir);
        mat[0, 0] = dot + D * pointFlag - planeNormal.x * lightDir.x;
        mat[0, 1] = -planeNormal.y * lightDir.x;
        mat[0, 2] = -planeNormal.z * lightDir.x;
        mat[0, 3] = -D * lightDir.x;

        mat[1, 0] = -planeNormal.x * lightDir.y;
        mat[1, 1] = dot + D * pointFlag - planeNormal.y * lightDir.y;
        mat[1, 2] = -planeNormal.z * lightDir.y;
        mat[1, 3] = -D * lightDir.y;

        mat[2, 0] = -planeNormal.x * lightDir.z;
        mat[2, 1] = -planeNormal.y * lightDir.z;
        mat[2, 2] = dot + D * pointFlag - planeNormal.z * lightDir.z;
        mat[2, 3] = -D * lightDir.z;

        mat[3, 0] = -planeNormal.x * pointFlag;
        mat[3, 1] = -planeNormal.y * pointFlag;
        mat[3, 2] = -planeNormal.z * pointFlag;
        mat[3, 3] = dot;

        return mat;
    }

    public static Matrix4x4 UpdateShadowMatrix(Vector3 planeNormal, float D, float pointFlag)
    {
        return UpdateShadowMatrix(planeNormal, D, _globalLightDir, pointFlag);
    }
}
