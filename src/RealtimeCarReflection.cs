/*
 * Keeps a live cubemap reflection on the car's materials, rendered from the main camera's
 * position. Awake uses the saved "carInGame" index to pick a fallback cubemap from a ColorSetter
 * on that camera. OnEnable creates a cube render texture, puts it into every child material with a
 * "_Cube" slot and renders all six faces. LateUpdate then refreshes one side face per frame,
 * chosen by the camera's yaw. SetOriginalCubemap puts the fallback cubemap back on those
 * materials.
 */
using UnityEngine;

public class RealtimeCarReflection : MonoBehaviour
{
    public int cubemapSize = 256;
    public Vector3 offset;
    public LayerMask cullingMask;
    public Camera cam;
    private Transform camTransform;

    public RenderTexture Reflection;
    public Renderer[] renderers;

    public bool oneFacePerFrame = true;
    private int frameOffset = 0;

    public Texture original_cubemap;

    private int frameCount;

    private int frameInterval = 2;

    /// <summary>
    /// Width in degrees of one yaw sector; dividing the camera's Y angle, which lies in [0, 360),
    /// by it gives a sector index from 0 to 3.
    /// </summary>
    private float fov_range = 90;

    //update
    public bool update = true;

    //Distance
    public Vector2 viewDistance = new Vector2(0.1f, 1000);

    //cubemap setting

    public int face_mask = 63;

    private void Awake()
    {
        // Any camera set in the inspector is replaced, so reflections are always rendered from the
        // main camera rather than from this object.
        cam = Camera.main;
        camTransform = cam.transform;
        // Index values outside 0 to 10 match no case and leave original_cubemap as it was set in
        // the inspector.
        switch (PlayerPrefs.GetInt("carInGame"))
        {
            case 0:
                original_cubemap = camTransform.GetComponent<ColorSetter>().vftsVerseny.GetTexture("_Cube"); ;
                break;
            case 1:
                original_cubemap = camTransform.GetComponent<ColorSetter>().volga.GetTexture("_Cube"); ;
                break;
            case 2:
                original_cubemap = camTransform.GetComponent<ColorSetter>().warnyu.GetTexture("_Cube"); ;
                break;
            case 3:
                original_cubemap = camTransform.GetComponent<ColorSetter>().melkus.GetTexture("_Cube"); ;
                break;
            case 4:
                original_cubemap = camTransform.GetComponent<ColorSetter>().gombos.GetTexture("_Cube"); ;
                break;
            case 5:
                original_cubemap = camTransform.GetComponent<ColorSetter>().rapid.GetTexture("_Cube"); ;
                break;
            case 6:
                original_cubemap = camTransform.GetComponent<ColorSetter>().zaporo.GetTexture("_Cube"); ;
                break;
            case 7:
                original_cubemap = camTransform.GetComponent<ColorSetter>().zasta.GetTexture("_Cube"); ;
                break;
            case 8:
                original_cubemap = camTransform.GetComponent<ColorSetter>().t800rs.GetTexture("_Cube"); ;
                break;
            case 9:
                original_cubemap = camTransform.GetComponent<ColorSetter>().kombiTrabi.GetTexture("_Cube"); ;
                break;
            case 10:
                original_cubemap = camTransform.GetComponent<ColorSetter>().dacia.GetTexture("_Cube"); ;
                break;
        }
    }

    void OnEnable()
    {
        // A new texture is made on each enable and freed in OnDisable; it has to be a cubemap
        // before RenderToCubemap can use it.
        Reflection = new RenderTexture(cubemapSize, cubemapSize, 8);
        Reflection.isPowerOfTwo = false;
        Reflection.isCubemap = true;

        Renderer[] renderes = GetComponentsInChildren<Renderer>();
        foreach (Renderer r in renderes)
        {
            if (r.materials != null)
            {
                foreach (Material m in r.materials)
                {
                    // Only materials with a "_Cube" property get the live reflection; materials
                    // without one are left unchanged.
                    if (m.HasProperty("_Cube"))
                    {
                        m.SetTexture("_Cube", Reflection);
                    }
                }
            }
        }

        // The Y faces are rendered only here, because LateUpdate never selects bits 4 or 8.
        UpdateCubemap(63); // all six faces
    }

    void OnDisable()
    {
        // OnEnable makes a new texture each time, so the old one is freed here.
        Destroy(Reflection);
    }

    void LateUpdate()
    {
        if (update)
        {
            // render probe
            frameCount += 1;

            // Example: a yaw of 135 gives 135 / 90 = 1.5, truncated to 1, so sector 1 alternates
            // between +X and -Z.
            int temp = (int)(camTransform.rotation.eulerAngles.y / fov_range);

            switch (temp)
            {
                case 0:
                    // Frame parity alternates between the two faces of the sector, so each of them
                    // is refreshed every other frame.
                    if (frameCount % 2 == 0)
                    {
                        face_mask = 1; // Pos X
                    }
                    else
                    {
                        face_mask = 16; // Pos Z
                    }
                    break;

                case 1:
                    if (frameCount % 2 == 0)
                    {
                        face_mask = 1; // Pos X
                    }
                    else
                    {
                        face_mask = 32; // Neg Z
                    }
                    break;

                case 2:
                    if (frameCount % 2 == 0)
                    {
                        face_mask = 2; // Neg X
                    }
                    else
                    {
                        face_mask = 32; // Neg Z
                    }
                    break;
                case 3:
                    if (frameCount % 2 == 0)
                    {
                        face_mask = 2; // Neg X
                    }
                    else
                    {
                        face_mask = 16; // Pos Z
                    }
                    break;
            }

            // If no case matched, the mask from the previous frame is rendered again.
            UpdateCubemap(face_mask);
        }
    }

    void UpdateCubemap(int faceMask)
    {
        // Only the faces whose bits are set in faceMask are re-rendered; all other faces keep
        // their earlier contents.
        cam.RenderToCubemap(Reflection, faceMask);
    }

    /// <summary>
    /// Rendering into Reflection goes on in LateUpdate unless update is cleared; only what the
    /// materials show changes.
    /// </summary>
    public void SetOriginalCubemap()
    {
        Renderer[] renderes = GetComponentsInChildren<Renderer>();
        foreach (Renderer r in renderes)
        {
            if (r.materials != null)
            {
                foreach (Material m in r.materials)
                {
                    if (m.HasProperty("_Cube"))
                    {
                        m.SetTexture("_Cube", original_cubemap);
                    }
                }
            }
        }
    }
}
