/*
 * Plays the story cut scenes between levels and the game-end sequence. Awake restores the next
 * scene index from PlayerPrefs and publishes the instance in ins. StartCutScene either sets up the
 * matching scene or loads the next level at once. cutSceneController then types the message,
 * waits, restores the gameplay camera and UI, loads the next level and saves the new index.
 * Callers must start GameEndCutSceneController as a coroutine themselves.
 */
using UnityEngine;
using System.Collections;
using MalbersAnimations;
using TMPro;

public class cutSceneManager : MonoBehaviour {           
		public GameObject Cam;
		public TextMeshProUGUI MsgTxt;		
		public CutSceneInfo[] SceneInfo = new CutSceneInfo[3];
		public GameObject[] GameEndCutSceneObjects;
		public string[] GameEndText;
		/// <summary>
		/// Index of the next unplayed scene, saved under CutScene so that scenes already played are
		/// skipped.
		/// </summary>
		int sceneNo;
		public static cutSceneManager ins;
		void Awake () {
				sceneNo = PlayerPrefs.GetInt("CutScene");
				ins = this;
		}
		public void StartCutScene(int quest){
				// Scenes play in array order, each only when its ForLevel matches quest. Otherwise, or
				// once all scenes are used, the next level loads at once.
				if (sceneNo < SceneInfo.Length && quest == SceneInfo[sceneNo].ForLevel) {
				
						foreach (GameObject r in SceneInfo[sceneNo].cutSceneObjects)
								r.SetActive (true);
						QuestManager.ins.GameBtns.SetActive (false);
						QuestManager.ins.mapPnl.enabled = false;
						GamePlay.Ins.EatCam.SetActive (false);
						Cam.SetActive (true);
						// The follow camera is disabled while RotateCameraAround orbits the
						// scene's LookAtObject, starting from CamPosition.
						Cam.GetComponent<ARPGcameraC> ().enabled = false;
						Cam.GetComponent<RotateCameraAround> ().enabled = true;
                        
						print (sceneNo);
						Cam.transform.position = SceneInfo [sceneNo].CamPosition.position;
						Cam.transform.rotation = SceneInfo [sceneNo].CamPosition.rotation;
						print (SceneInfo [sceneNo].LookAtObject);
						Cam.GetComponent<RotateCameraAround> ().ObjectLookAt = SceneInfo [sceneNo].LookAtObject;
						StartCoroutine (cutSceneController ());				
				} else {					
						QuestManager.ins.LoadNextLevel ();					
				}
		}

		IEnumerator cutSceneController(){				
				if (SceneInfo [sceneNo].Message.Length > 0) {
						MsgTxt.gameObject.SetActive (true);
			MsgTxt.text = "";
						foreach (char c in SceneInfo[sceneNo].Message) {
								MsgTxt.text += c;
								// This tiny delay still waits until a later frame, so the text
								// appears at about one character per frame.
								yield return new WaitForSeconds (0.00001f);
						}
				} 
			
				yield return new WaitForSeconds (SceneInfo [sceneNo].TotalTime);
				MsgTxt.gameObject.SetActive (false);
				Cam.GetComponent<RotateCameraAround> ().enabled = false;
				Cam.GetComponent<ARPGcameraC> ().enabled = true;
				foreach (GameObject r in SceneInfo [sceneNo].cutSceneObjects) {
						// Objects whose name contains Home stay active after the scene.
						if (!r.name.Contains ("Home")) {
								r.SetActive (false);
						}
				}
				// For example, the index goes from 0 to 1 only after scene 0 ends. The next
				// StartCutScene then checks scene 1.
				sceneNo++;
				QuestManager.ins.mapPnl.enabled = true;
				QuestManager.ins.GameBtns.SetActive (true);	
				QuestManager.ins.LoadNextLevel ();
				PlayerPrefs.SetInt ("CutScene", sceneNo);
		}	
    public IEnumerator GameEndCutSceneController() {
        GamePlay.Ins.mainCam.SetActive(false);
        GamePlay.Ins.EatCam.SetActive(false);
        QuestManager.ins.GameBtns.SetActive(false);
        QuestManager.ins.mapPnl.enabled = false;
        GamePlay.Ins.EatCam.SetActive(false);

        for (int g = 0; g < GameEndCutSceneObjects.Length; g++) {
            GameEndCutSceneObjects[g].SetActive(true);
        }

        
        yield return new WaitForSeconds(2f);
        if (GameEndText.Length > 0) {
            MsgTxt.gameObject.SetActive(true);
            MsgTxt.text = "";
                for(int t=0;t<GameEndText.Length;t++) {
                    MsgTxt.gameObject.SetActive(true);
                    // Each end text waits four seconds, with the old text cleared halfway, before
                    // it is typed.
                    yield return new WaitForSeconds(2f);
                    MsgTxt.text = "";
                    yield return new WaitForSeconds(2f);
                    foreach (char c in GameEndText[t]) {
                        MsgTxt.text += c;
                        yield return new WaitForSeconds(0.00001f);
                    }
                }

            }
        yield return new WaitForSeconds(5f);
        QuestManager.ins.QuestEndPanel.SetActive(true);
    }
}
