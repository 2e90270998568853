using UnityEngine;

/// <summary>
/// Static snapshot of the mouse state, read by OrbitalCamera.
/// </summary>
public class UserInput : MonoBehaviour
{
//    Control class to poll user keyboard and mouse input
//    Typically, it carries booleans to represent whether certain keys
//    or mouse buttons are down.  This class assign shorthand for each 
//    of buttons and keys based on input of this time.  

  public static bool LeftMouseDown = false;
  public static bool MiddleMouseDown = false;
  public static bool RightMouseDown = false;
  public static bool AltDown = false;
  public static bool ReverseXDirection = false;

  //  Value object to retain movement from main mouse and wheel movement
  public static Vector3 AxisMovement = Vector3.zero;

	// Update is called once per frame
	void Update () {

    //remember mouse button state
    LeftMouseDown = Input.GetMouseButton(0);
    MiddleMouseDown = Input.GetMouseButton(2);
    RightMouseDown = Input.GetMouseButton(1);
    AltDown = Input.GetKey(KeyCode.LeftAlt);
    // True while the cursor is in the upper half of the screen.
    ReverseXDirection = Input.mousePosition.y > (Screen.height*.5f);

    //remember Axis movements from mouse input
    AxisMovement.x = Input.GetAxis("Mouse X");
    AxisMovement.y = Input.GetAxis("Mouse Y");

    // With no button held, flags and mouse axes are zeroed, so camera rotation happens only while
    // dragging. Scroll is read afterwards, so zoom works without a button.
    if( !(LeftMouseDown || MiddleMouseDown || RightMouseDown) ){
      clearInput();
    }

    //remember Axis movements from mouse wheel
    AxisMovement.z = Input.GetAxis("Mouse ScrollWheel");
	}

  //  Clear mouse button states and value storage
  void clearInput(){
      LeftMouseDown = false;
      MiddleMouseDown = false;
      RightMouseDown = false;
      AltDown = false;
      AxisMovement = Vector3.zero;
  }
}
