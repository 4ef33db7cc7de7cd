using UnityEngine;

public class FoodScript : MonoBehaviour {
	public Animation Eat;
	// Use this for initialization
	void Start () {
		Eat=GetComponent<Animation>();
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	public void OnTriggerEnter(Collider other){
		// Plays only when the player enters while currentQuest is 0.
		if (other.tag=="Player" && PlayerPrefs.GetInt("currentQuest")==0) {
			Eat.Play("Kang|IdleB");
		}
	}
	}
