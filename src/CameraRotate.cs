/*
 * Turns this object about its forward axis as the pointer circles its screen position: InputIsDown
 * records the current rotation and pointer angle, and InputIsHeld applies the angle change since
 * then on top of that rotation.
 */
using UnityEngine;

public class CameraRotate : MonoBehaviour
{
    Quaternion originalRotation;
    float startAngle = 0.0f;

    // Use this for initialization
    public void Start()
    {
        originalRotation = this.transform.rotation;
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void InputIsDown()
    {
        originalRotation = this.transform.rotation;

        Vector3 dir = Camera.main.WorldToScreenPoint(transform.position);
        dir = Input.mousePosition - dir;
        startAngle = Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg;
    }

    public void InputIsHeld()
    {
       

        Vector3 dir = Camera.main.WorldToScreenPoint(transform.position);
        dir = Input.mousePosition - dir;
        float newAngle = Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg;

        Quaternion rotation =
                 Quaternion.AngleAxis(newAngle - startAngle, transform.forward);

        // Only the z Euler angle of the change is kept; for example, a pointer moved from 10 to 40
        // degrees adds 30.
        rotation.y = 0;
        rotation.eulerAngles = new Vector3(0, 0, rotation.eulerAngles.z);

        transform.rotation = originalRotation * rotation;
    }
}
