/*
 * Adjusts cameras every frame to the screen's aspect ratio. When the screen is narrower than
 * ref_resolution, cameras in cam_fov widen from their starting field of view and cameras in
 * cam_safeArea are letterboxed to the safe-area height. Otherwise both are restored.
 */
using UnityEngine;

public class resolution_manager : MonoBehaviour
{
    public static resolution_manager instance;

    public Camera[] cam_safeArea;
    public Camera[] cam_fov;
    public float[] cam_fov_ratio;
    float[] cam_zoomOutSValue;

    public bool restrictWith = true;
    public Vector2 ref_resolution = new Vector2(720f, 1280f);

    float minWidthRatio = 0.5625f;
    float minHeightRatio = 1.7777f;

    [HideInInspector]
    public float fovRatio = 1f;

    void Awake()
    {
        instance = GetComponent<resolution_manager>();

        // With the default 720x1280, minWidthRatio becomes 0.5625.
        minWidthRatio = ref_resolution.x / ref_resolution.y;
        minHeightRatio = ref_resolution.y / ref_resolution.x;

        cam_zoomOutSValue = new float[cam_fov.Length];
        for (int i = 0; i < cam_fov.Length; i++)
        {
            cam_zoomOutSValue[i] = cam_fov[i].fieldOfView;
        }

        check();
    }

    void Update()
    {
        check();
    }

    void check()
    {
        float widthRatio = (float)Screen.width / Screen.height;

        if (restrictWith && widthRatio < minWidthRatio)
        {
            // For a 9:19.5 screen, widthRatio is about 0.4615, giving 0.5625/0.4615 ≈ 1.219, which
            // the 0.8 damping reduces to about 1.175.
            fovRatio = minWidthRatio / widthRatio;
            fovRatio = getFloatMutiplyToOne(fovRatio, 0.8f);

            for (int i = 0; i < cam_fov.Length; i++)
            {
                // cam_fov_ratio needs an entry for every cam_fov camera; a ratio of 0.5 turns
                // 1.175 into 1.0875.
                float ratio = getFloatMutiplyToOne(fovRatio, cam_fov_ratio[i]);
                cam_fov[i].fieldOfView = cam_zoomOutSValue[i] * ratio;
            }

            for (int i = 0; i < cam_safeArea.Length; i++)
            {
                float safeHeight = Screen.safeArea.height / Screen.height;
                // Centres a viewport of the safe-area height vertically; for example, a safe
                // height of 0.9 gives y 0.05.
                cam_safeArea[i].rect = new Rect(0f, (1f - safeHeight) * 0.5f, 1f, safeHeight);
            }
        }
        else
        {
            fovRatio = 1f;
            for (int i = 0; i < cam_fov.Length; i++)
            {
                cam_fov[i].fieldOfView = cam_zoomOutSValue[i];
            }
            for (int i = 0; i < cam_safeArea.Length; i++)
            {
                cam_safeArea[i].rect = new Rect(0f, 0f, 1f, 1f);
            }
        }
    }

    public float getFloatMutiplyToOne(float f, float r)
    {
        // Scales only the amount by which f exceeds 1: f 1.5 with r 0.5 gives 1.25, and f 1 stays
        // 1.
        return (f - 1f) * r + 1f;
    }
}
