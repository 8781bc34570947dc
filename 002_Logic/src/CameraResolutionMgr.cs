/*
 * Refits the orthographic camera whenever the screen size changes, then hands the camera to every
 * ContainerControl and marks every LayoutControl dirty.
 */
using UnityEngine;

public class CameraResolutionMgr : MonoBehaviour
{
    private int m_ResolutionX;
    private int m_ResolutionY;

    private void Update()
    {
        if (m_ResolutionX != Screen.width || m_ResolutionY != Screen.height)
        {
            m_ResolutionX = Screen.width;
            m_ResolutionY = Screen.height;

            // Heights from 1000 to 1300 use a third (1200 gives 400), 1536 and up a quarter (2048
            // gives 512), 320 or less the full height, and others half (768 gives 384, 1400 gives
            // 700).
            if (m_ResolutionY >= 1000f && m_ResolutionY <= 1300f)
            {
                camera.orthographicSize = Screen.height / 3f;
                transform.localPosition = new Vector3(transform.localPosition.x, 0f, transform.localPosition.z);
            }
            else if (m_ResolutionY >= 1536f)
            {
                camera.orthographicSize = Screen.height / 4f;
                transform.localPosition = new Vector3(transform.localPosition.x, 0f, transform.localPosition.z);
            }
            else if(m_ResolutionY <= 320f)
            {
                camera.orthographicSize = Screen.height;
            }
            else
            {
                camera.orthographicSize = Screen.height / 2f;
            }
            
            // Sizes have a floor of 305; a 600-pixel-high screen gives 300, which is raised to
            // 305.
            if (camera.orthographicSize <= 305f)
            {
                camera.orthographicSize = 305f;
            }

            Object[] containers = FindObjectsOfType(typeof(ContainerControl));
            foreach(ContainerControl container in containers) {
                container.m_RenderCamera = camera;
                container.LateUpdate();
                container.UpdateOffset();
            }

            Object[] layouts = FindObjectsOfType(typeof(LayoutControl));
            foreach (LayoutControl layout in layouts) {
                layout.SetDirtyFlag();
            }
        }
    }
}
