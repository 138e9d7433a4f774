/*
 * Renames the three assigned materials to "mat1", "mat2" and "mat3" at start.
 */
using UnityEngine;


public class mpMaterialNameSetter : MonoBehaviour
{
    public Material mat1;
    public Material mat2;
    public Material mat3;


    // Use this for initialization
    void Start()
    {
        mat1.name = "mat1";
        mat2.name = "mat2";
        mat3.name = "mat3";
    }
}
