/*
 * Aims this object from touch input and shows the Striker component's aim assist from touch start
 * to touch end; touches that begin or move over a UI element are ignored.
 */
using System.Collections.Generic;
using UnityEngine;

public class DragRotatation : MonoBehaviour {


        public float _MaxTime, _MinSwipeDist;

        float startTime, endTime;

        Vector3 startPos, endPos, direction;

        float swipeDistance, angle;

        Touch touch;

        Quaternion lookRotation;
        // Use this for initialization
        void Start()
        {
            
            
        }

    /// <summary>
    /// Raycasts the UI at the stored touch, so touch must be read before this is called; any hit
    /// counts.
    /// </summary>
    bool IsPointerOverUIObject()
    {
        UnityEngine.EventSystems.PointerEventData eventDataCurrentPosition = new UnityEngine.EventSystems.PointerEventData(UnityEngine.EventSystems.EventSystem.current);
        eventDataCurrentPosition.position = new Vector2(touch.position.x, touch.position.y);
        List<UnityEngine.EventSystems.RaycastResult> results = new List<UnityEngine.EventSystems.RaycastResult>();
        UnityEngine.EventSystems.EventSystem.current.RaycastAll(eventDataCurrentPosition, results);
        return results.Count > 0;
    }

        void InputFromUser()
        {
            if (Input.touchCount > 0)
            {
                touch = Input.GetTouch(0);


                if (touch.phase == TouchPhase.Began && !IsPointerOverUIObject())
                {



                    startPos = touch.position;
                    gameObject.GetComponent<Striker>().aimAssist.SetActive(true);
                }

                else if (touch.phase == TouchPhase.Moved && !IsPointerOverUIObject())
                {
                    endPos = Camera.main.ScreenToWorldPoint(touch.position);

                    // x and z are negated and y is set to 0, so it faces the point mirrored
                    // through the origin; for example, a touch at world (0.5, y, 1) aims it at
                    // (-0.5, 0, -1).
                    transform.LookAt(new Vector3(endPos.x * -1.0f, 0.0f, endPos.z * -1.0f));

                }

                else if (touch.phase == TouchPhase.Ended)
                {
                    // Ended has no UI check, so the aim assist is hidden wherever the finger
                    // lifts.
                    gameObject.GetComponent<Striker>().aimAssist.SetActive(false);
                }
            }    
	}

        // Update is called once per frame
        void Update()
        {

        InputFromUser();

          
        }


	
}
