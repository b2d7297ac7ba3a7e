/*
 * Sets a Cinemachine camera's orthographic size from a stored world width, so the visible width
 * holds across screen aspects. The size is half the view height, so it equals
 * (width/2)/(screenW/screenH). For example, orthoWidth 10 on 1920x1080 gives 5/1.778 ≈ 2.81.
 */
using Cinemachine;
using UnityEngine;

public class AdaptOrthoSize : MonoBehaviour
{
    public float orthoWidth;

    float screenHeight { get { return Screen.height; } }
    float screenWidth { get { return Screen.width; } }

    void Start()
    {
        print($"screenHeight,screenWidth {screenHeight},{screenWidth}");
        OnOrthoSizeChanged();
    }

    /// <summary>
    /// The inverse step: it records the current visible width, 2 × aspect × size, for
    /// OnOrthoSizeChanged to reproduce later.
    /// </summary>
    void EvaluateOrthoSize()
    {
        CinemachineVirtualCamera cm = GetComponent<CinemachineVirtualCamera>();

        float screenRatio = screenWidth / screenHeight;

        float camSize = cm.m_Lens.OrthographicSize;

        float camWidth = screenRatio * camSize;



        orthoWidth = 2 * camWidth;

        this.MarkPrefabDirty();
    }

    void OnOrthoSizeChanged()
    {
        float orthoSize = (orthoWidth / 2) / (screenWidth / screenHeight);
        print($"orthographicSize {orthoSize}");

        CinemachineVirtualCamera cm = GetComponent<CinemachineVirtualCamera>();
        LensSettings lens = cm.m_Lens;

        lens.OrthographicSize = orthoSize;
        // LensSettings is a struct, so the changed copy must be assigned back.
        cm.m_Lens = lens;

        cm.MarkPrefabDirty();
    }
}
