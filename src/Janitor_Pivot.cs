/*
 * Orbit pivot for a Cinemachine camera: arrow keys or mouse X turn it about Y, and the scroll
 * wheel slides the follow offset along z and y together. Start detaches the camera and the pivot
 * from their parents and locks the cursor.
 */
using UnityEngine;
using Cinemachine;

public class Janitor_Pivot : MonoBehaviour
{
    public float maxVerticalAngle;
    public float minVerticalAngle;
    float minZ = -10.8f;  // Set your minimum Z value
    float maxZ = -3.67f;  // Set your maximum Z value
    float minY = 1.76f;
    float maxY = 5.64f;

    public float rotationSpeed;
    public float zoomSpeed;
    public bool invertY;
    CinemachineTransposer                   camTrans;
    public CinemachineVirtualCamera         cam;

    float divideZoomY;
    public LayerMask                        reflection;

    void Start()
    {
        camTrans = cam.GetCinemachineComponent<CinemachineTransposer>();
        // Starts at the nearest offset, maxZ, and the y range then spans 2.5 units above the
        // starting height.
        camTrans.m_FollowOffset.z = maxZ;
        minY = camTrans.m_FollowOffset.y;
        maxY = minY + 2.5f;
        // Ratio of the z range to the y range, e.g. 7.13 / 2.5 = 2.852, so z and y reach their
        // limits together.
        divideZoomY = (maxZ - minZ) / (maxY - minY);
        cam.transform.parent = null;
        transform.parent = null;

        Cursor.lockState = CursorLockMode.Locked;
    }

    void Update()
    {
        float rotateInput()
        {
            if (Input.GetKey(KeyCode.LeftArrow)) return -2.14f;
            if (Input.GetKey(KeyCode.RightArrow)) return 2.14f;

            return Input.GetAxisRaw("Mouse X");
        }

        float rotate = rotateInput() * rotationSpeed;
        transform.Rotate(0, rotate, 0);

        float zoom = Input.GetAxis("Mouse ScrollWheel") * zoomSpeed;
        if(zoom != 0)
        {
            camTrans.m_FollowOffset.z = Mathf.Clamp(camTrans.m_FollowOffset.z + zoom * Time.deltaTime, minZ, maxZ);
            camTrans.m_FollowOffset.y = Mathf.Clamp(camTrans.m_FollowOffset.y - (zoom / divideZoomY) * Time.deltaTime, minY, maxY);
        }
    }
}
