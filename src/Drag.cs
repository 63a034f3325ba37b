/*
 * Drags a Player-tagged object with a single touch. On touch start a ray picks it and stores the
 * offset between it and the touch point at its depth; each move then puts it at the touch point
 * plus that offset, so it does not jump to the finger.
 */
using UnityEngine;

public class Drag : MonoBehaviour
{
    
    private float dist;
    
    private bool dragging = false;
    
    private Vector3 offset;
    
    private Transform toDrag;

        void Update()
    {
        // Lifting the finger or adding a second one ends the drag.
        if (Input.touchCount != 1)
        {
            dragging = false;
            
            return;
        }

        Vector3 p;
        Touch touch = Input.touches[0];

        Vector3 pos = touch.position;

        if (touch.phase == TouchPhase.Began)
        {
            RaycastHit hit;


            Ray ray = Camera.main.ScreenPointToRay(pos);

            if (Physics.Raycast(ray, out hit))
            {
                if (hit.collider.tag == "Player")
                {
                    Debug.Log("Here");
                    toDrag = hit.transform;
                    // This z difference serves as the depth for ScreenToWorldPoint, both at the
                    // start and on every move.
                    dist = hit.transform.position.z - Camera.main.transform.position.z;

                    p = new Vector3(pos.x, pos.y, dist);
                    p = Camera.main.ScreenToWorldPoint(p);
                    offset = toDrag.position - p;
                    dragging = true;
                
                }
            }

        }

        if (dragging && touch.phase == TouchPhase.Moved)
        {
            p = new Vector3(Input.mousePosition.x, Input.mousePosition.y, dist);
            p = Camera.main.ScreenToWorldPoint(p);
            toDrag.position = p + offset;
            
            
            

        }

        if (dragging)
        {
            if(touch.phase == TouchPhase.Canceled || touch.phase == TouchPhase.Ended)
            {

                dragging = false;
                
            
            }
        }
    }
    
}
