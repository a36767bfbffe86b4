/*
 * Tracks touch or mouse pointers in world coordinates, keeping a position and a per-frame movement
 * delta for each pointer index. A press on a "HoldingSpot" collider (or also "Player" for the
 * mouse) marks that pointer as the one holding the ship. A press at world x above zero starts
 * firing. Time scale returns to 1 on any press while the ship is alive, controllable and not won.
 * Once the opening delay has passed, lifting the holding pointer drops it to 0.25.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class touchManager : MonoBehaviour {

    
    
	/// <summary>
	/// fireHeld is cleared when the firing pointer lifts; firePressed is only ever set true in this
	/// class.
	/// </summary>
	public bool fireHeld;
	public bool firePressed;

	public GameObject playerShip;

	/// <summary>
	/// Start seeds two entries in each list, and both handlers stop at Count, so at most pointer
	/// indices 0 and 1 are tracked.
	/// </summary>
	public List<Vector2> allTouchPositions = new List<Vector2>();
	public List<Vector2> allTouchDelta = new List<Vector2>();

	private Vector3 screenPos;

	private Vector3 realWorldPos;
    
	public Vector2 touchedPosition;
	public Vector2 touchedPosition2;
	
	int whichFingerFiring = 0;
	
	int whichFingerMoving = 0;

	private bool gameStarted = false;
	ShipMovement shipMovement;
	private void Start () {
		
		playerShip = GameObject.Find("Ship");
        shipMovement = playerShip.GetComponent<ShipMovement>();
        allTouchPositions.Add(Vector2.zero);
        allTouchPositions.Add(Vector2.zero);
        allTouchDelta.Add(Vector2.zero);
        allTouchDelta.Add(Vector2.zero);
		StartCoroutine(WaitForGameToStart());
		
	}
	IEnumerator WaitForGameToStart()
	{

		// After four seconds, releases may slow time; if no finger is down at that moment, time
		// drops to quarter speed straight away.
		yield return new WaitForSeconds(4f);
		gameStarted = true;
		if (Input.touchCount == 0) {
			Time.timeScale = 0.25f;
		}
	}

	private void Update () {
		// Devices without touch support fall back to the mouse buttons.
		if (!Input.touchSupported) {
			MouseInputHandle();
			return;
		}

		TouchInputHandle();
        
	}

	public void TouchInputHandle()
	{
		if (Input.touchCount > 0) {


			for (int i = 0; i < Input.touchCount && i < allTouchPositions.Count; i++) {
				// Zeroed every frame first, so a finger that did not move this frame reports no
				// delta.
				allTouchDelta[i] = Vector2.zero;
				
				if (Input.GetTouch(i).phase == TouchPhase.Began) {
                    
					screenPos = Input.GetTouch(i).position;
					// Only the x and y of the world point are kept.
					realWorldPos = Camera.main.ScreenToWorldPoint(screenPos);
					
					touchedPosition.x = realWorldPos.x;
					touchedPosition.y = realWorldPos.y;
					allTouchPositions[i] = touchedPosition;
				}
				else if (Input.GetTouch(i).phase == TouchPhase.Moved) {
                   
					screenPos = Input.GetTouch(i).position;
                    realWorldPos = Camera.main.ScreenToWorldPoint(screenPos);
					
					touchedPosition.x = realWorldPos.x;
					touchedPosition.y = realWorldPos.y;
                    
                    // For example, a stored position (1, 2) and a new position (1.5, 2) give a
                    // delta of (0.5, 0).
                    allTouchDelta[i] = touchedPosition - allTouchPositions[i];
                    
					allTouchPositions[i] = touchedPosition;


				}
				if (Input.GetTouch(i).phase == TouchPhase.Began) {
					if (!playerShip.GetComponent<ShipStats>().Dead && playerShip.GetComponent<ShipMovement>().controlable && !shipMovement.Won)
					Time.timeScale = 1f;
					// A zero direction makes this a point test at the touch position.
					RaycastHit2D hit = Physics2D.Raycast(allTouchPositions[i], Vector2.zero);
					if (hit.collider != null) {
						if (hit.collider.tag == "HoldingSpot")
						{

							playerShip.GetComponent<ShipMovement>().touchingShip = true;
							whichFingerMoving = i;
							playerShip.GetComponent<ShipMovement>().whichFingerIsHolding = whichFingerMoving;
						}
					}
				}


				else if (whichFingerMoving < Input.touchCount && Input.GetTouch(whichFingerMoving).phase == TouchPhase.Ended && gameStarted) {
					if (!playerShip.GetComponent<ShipStats>().Dead && playerShip.GetComponent<ShipMovement>().controlable && !shipMovement.Won)
					{
					Time.timeScale = 0.25f;
					while (Time.timeScale > 0.25f) {
						Time.timeScale -= 0.25f * Time.deltaTime;
					}}
					playerShip.GetComponent<ShipMovement>().touchingShip = false;
					playerShip.GetComponent<ShipMovement>().whichFingerIsHolding = 9999;
				}

				//Press and hold stuff
				if (Input.GetTouch(i).phase == TouchPhase.Began && !firePressed) {
					// Only presses at world x greater than zero start firing.
					if (allTouchPositions[i].x > 0)
					{

						firePressed = true;
						whichFingerFiring = i;
					}
				}
				if (Input.GetTouch(i).phase == TouchPhase.Began && !fireHeld) {
					if (allTouchPositions[i].x > 0)
					{

						fireHeld = true;
						whichFingerFiring = i;
					}
				}

				// Only the lift of the pointer that started firing clears fireHeld.
				if (whichFingerFiring == i) {
					if (Input.GetTouch(i).phase == TouchPhase.Ended)
					{
						if (fireHeld == true)
						{
							fireHeld = false;
						}
					} 
				}

				if (Input.GetTouch(i).phase == TouchPhase.Ended) {
                    // A lifted finger's stored position is moved far away until its next Began
                    // overwrites it.
                    allTouchPositions[i] = new Vector2(100000000, 100000000);
				}


			}
		}

	}
	private void MouseInputHandle() {
		
		
		
		// The bound of 3 is cut to 2 by the list size, so only mouse buttons 0 and 1 are read.
		for (int i = 0; i < 3 && i < allTouchPositions.Count; i++) {
			if (Input.GetMouseButton(i)) {
				screenPos = Input.mousePosition;
				realWorldPos = Camera.main.ScreenToWorldPoint(screenPos);
			
				touchedPosition.x = realWorldPos.x;
				touchedPosition.y = realWorldPos.y;
				
				allTouchDelta[i] = touchedPosition - allTouchPositions[i];
				allTouchPositions[i] = touchedPosition;
				
			}
			if (Input.GetMouseButtonDown(i))
			{
				// On the press frame the delta is reset, so it does not span from the previous
				// stored position.
				allTouchDelta[i] = Vector2.zero;
				if (!playerShip.GetComponent<ShipStats>().Dead && playerShip.GetComponent<ShipMovement>().controlable && !shipMovement.Won)
					Time.timeScale = 1f;
				RaycastHit2D hit = Physics2D.Raycast(allTouchPositions[i], Vector2.zero);
				
				if (hit.collider != null ) {
					
					if (hit.collider.tag == "HoldingSpot" || hit.collider.tag == "Player") {
						
						playerShip.GetComponent<ShipMovement>().touchingShip = true;
						whichFingerMoving = i;
						playerShip.GetComponent<ShipMovement>().whichFingerIsHolding = whichFingerMoving;
					}
				}
			}
			else if (Input.GetMouseButtonUp(i)&&gameStarted) {

				if (!playerShip.GetComponent<ShipStats>().Dead && playerShip.GetComponent<ShipMovement>().controlable && !shipMovement.Won) {
					Time.timeScale = 0.25f;
					while (Time.timeScale>0.25f) {
						Time.timeScale -= 0.25f * Time.deltaTime;
					}
				}
				playerShip.GetComponent<ShipMovement>().touchingShip = false;
				playerShip.GetComponent<ShipMovement>().whichFingerIsHolding = 9999;

			}

			//Press and hold stuff
			if (Input.GetMouseButtonDown(i) && !firePressed) 
			{
				if (allTouchPositions[i].x > 0)
				{
					firePressed = true;
					whichFingerFiring = i;
				}
			}
			if (Input.GetMouseButtonDown(i) && !fireHeld) 
			{
				if (allTouchPositions[i].x > 0)
				{
					fireHeld = true;
					whichFingerFiring = i;
					// Skips the release check for this button on the frame it was pressed.
					continue;
				}
			}

			if (whichFingerFiring == i)
			{
				if (Input.GetMouseButtonUp(i))
				{
					if (fireHeld == true)
					{
						fireHeld = false;
					}
				} 
			}

		}
	}
}
