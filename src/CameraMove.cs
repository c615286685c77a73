/*
 * Moves the camera object with the arrow keys. Left and right slide it diagonally in the x-z
 * plane, and up and down change its height. Position is kept in three floats, so each frame's step
 * adds to the last one.
 */
using UnityEngine;

public class CameraMove : MonoBehaviour
{
    private float posX;
    private float posZ;
    private float posY;

    //movement speed for this camera
    int camera_velocity = 10;

    /// <summary>
    /// The cached floats become the source of truth, so any other change to this transform is
    /// overwritten on the next key press.
    /// </summary>
    void Start()
    {
        posX = transform.position.x;
        posY = transform.position.y;
        posZ = transform.position.z;
    }

    void Update()
    {

        if (Input.GetKey(KeyCode.LeftArrow))
        {
            // Both axes change by camera_velocity per second. At 60 frames per second that is
            // about 0.167 units each frame, giving a diagonal step of about 0.236.
            posX -= camera_velocity * Time.deltaTime;
            posZ += camera_velocity * Time.deltaTime;

            transform.position = new Vector3(posX, posY, posZ);
        }
        if (Input.GetKey(KeyCode.RightArrow))
        {
            posX += camera_velocity * Time.deltaTime;
            posZ -= camera_velocity * Time.deltaTime;

            transform.position = new Vector3(posX, posY, posZ);
        }
        if (Input.GetKey (KeyCode.UpArrow)) 
        {
            posY += camera_velocity * Time.deltaTime;
            transform.position = new Vector3(posX, posY, posZ);
        }
        if (Input.GetKey (KeyCode.DownArrow)) 
        {
            posY -= camera_velocity * Time.deltaTime;
            transform.position = new Vector3(posX, posY, posZ);
        }
        

    }

}
