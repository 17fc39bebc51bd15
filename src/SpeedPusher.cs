/*
 * Finds the object named "_RaceManager", takes its RaceUI, and every frame writes this object's
 * Rigidbody speed, scaled by 3, into RaceUI.PlayerSpeed.
 */
using UnityEngine;
using RacingGameKit;

public class SpeedPusher : MonoBehaviour {

    private GameObject RaceManager;
    private RaceUI UI;

    private Rigidbody cachedRigidbody;

	private void Start () 
    {
        RaceManager = GameObject.Find("_RaceManager");
        cachedRigidbody = rigidbody;
        if(RaceManager != null)
        {
            UI = RaceManager.gameObject.GetComponent(typeof(RaceUI)) as RaceUI;
            Debug.Log("Retrieve RaceUI: " + UI);
        }
	}
	
	// Update is called once per frame
	private void Update () 
    {
        if(UI != null)
        {

            UI.PlayerSpeed = (cachedRigidbody.velocity.magnitude * 3);
        } 
	}
}
