/*
 * Every frame, shrinks the camera viewport to keep targetAspectRatio, adding bars top and bottom
 * or left and right.
 */
using UnityEngine;

[RequireComponent(typeof(Camera))]
public class AspectRatio : MonoBehaviour
{
    private Camera _camera;
    public float targetAspectRatio = 1.6f; // Set the desired aspect ratio

    void Start()
    {
        _camera = GetComponent<Camera>();
    }

    void SetCameraAspect()
    {
        float windowAspect = (float)Screen.width / (float)Screen.height;
        // Example with target 1.6: 1920x1080 gives 1.111, a pillarbox of width 0.9 at x 0.05;
        // 1280x1024 gives 0.781, a letterbox of height 0.781 at y about 0.109.
        float scaleHeight = windowAspect / targetAspectRatio;

        if (scaleHeight < 1.0f)
        {
            Rect rect = _camera.rect;

            rect.width = 1.0f;
            rect.height = scaleHeight;
            rect.x = 0;
            rect.y = (1.0f - scaleHeight) / 2.0f;

            _camera.rect = rect;
        }
        else // Pillarbox case
        {
            float scaleWidth = 1.0f / scaleHeight;

            Rect rect = _camera.rect;

            rect.width = scaleWidth;
            rect.height = 1.0f;
            rect.x = (1.0f - scaleWidth) / 2.0f;
            rect.y = 0;

            _camera.rect = rect;
        }
    }

    void Update()
    {
        SetCameraAspect();
    }
}
