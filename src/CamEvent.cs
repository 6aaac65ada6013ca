using UnityEngine;

public class CamEvent : MonoBehaviour {

    void Start () {
	
	}
	
	void Update () {
        // A press of the left button sends OnClick once, on the frame it goes down, and touches
        // send it once, in the Began phase. The engine also reports a touch as the left button, so
        // the button counts only while no finger is down. Targets need a 3D collider, and
        // SendMessage logs an error if the hit object has no OnClick.
        if (Input.GetMouseButtonDown(0) && Input.touchCount == 0){
            RaycastHit hit;

            if(Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition),out hit)){
                if (hit.collider.gameObject != null){
                    hit.collider.gameObject.SendMessage("OnClick");
                }
            }
        }

        if (Input.GetMouseButtonUp(0)){
            
        }

        for (int i = 0; i < Input.touchCount; i++){
            if (Input.GetTouch(i).phase == TouchPhase.Began){
                RaycastHit hit;
                if(Physics.Raycast(Camera.main.ScreenPointToRay(Input.GetTouch(i).position),out hit)){
                    if (hit.collider.gameObject != null){
                        hit.collider.gameObject.SendMessage("OnClick");
                    }
                }
            }
        }

    }
}
