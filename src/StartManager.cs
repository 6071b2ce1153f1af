using UnityEngine;


public class StartManager : MonoBehaviour {

	public GameObject initIntersticial;

	private int frame = 0;

	// Use this for initialization
	void Start () {
		if(SaveData.instance.data.stageStars.Count >= 10)
		{
			initIntersticial.SetActive(true);
		}
	}

	// Update is called once per frame
	void Update () {
		frame++;
		// Loads Title once, on the second Update; later frames never request it again.
		if(frame == 2)
		{
			SceneManager2.instance.Load("Title");
		}
	}
}
