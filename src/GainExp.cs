/*
 * Finds the Player-tagged object at start, and GiveRewards runs the QuestManager experience
 * coroutine with Exp and points, which default to 10 and 50.
 */
using UnityEngine;
public class GainExp : MonoBehaviour {

	GameObject Player;
	QuestStatC QuestStat;
	public int Exp=10;
	public int points=50;
	void Start () {
		if(!Player){
			Player=GameObject.FindGameObjectWithTag("Player");
			if (Player) {
				if(QuestManager.ins.currentPlayer==0)
					QuestStat=Player.GetComponent<QuestStatC>();
			}
		}
	}
	public void GiveRewards(){
		StartCoroutine (QuestManager.ins.UpdateExperience (Exp,points));
	}
}
