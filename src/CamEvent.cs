using UnityEngine;

public class CamEvent : MonoBehaviour {

    void Start () {
	
	}
	
	void Update () {
        // While the left button is held, this raycasts every frame, so one hold sends OnClick
        // repeatedly. Touches send it only once, in the Began phase. Targets need a 3D collider,
        // and SendMessage logs an error if the hit object has no OnClick.
        if (Input.GetMouseButton(0)){
            Vector3 vvv = Input.mousePosition;

            RaycastHit hit;

            if(Physics.Raycast(Camera.main.ScreenPointToRay(vvv),out hit)){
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
