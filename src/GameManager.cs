/*
 * Start calls Init, whose body is empty. rateGame is only an inspector-assigned reference here.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Events;

public class GameManager : MonoBehaviour {

    public RateGame rateGame;

	// Use this for initialization
	void Start () {
        Init();

    }
    public void Init() {
        
       
      

    }
	
}
