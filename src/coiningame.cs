using UnityEngine;
using UnityEngine.UI;

public class coiningame : MonoBehaviour {
	public static int collectedcoinnum;
	public GameObject coineffect;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnTriggerEnter (Collider Coll)
	{
		if (Coll.tag =="Player")
		{
			coineffect.SetActive (true);
			
			
			
			SoundsHandler.Instance.OnPlayEffect (eEffectSoundSource.ArrowHit);
			iTween.ScaleTo (coineffect, iTween.Hash("scale",Vector3.one*1.1f,"time",0.25f,"easetype", iTween.EaseType.linear, "looptype",iTween.LoopType.pingPong));
			collectedcoinnum++;
			// The total of 3 is fixed here. The count is static, so it is shared by every coin;
			// InGameUIHandler.Start sets it back to 0 when a level starts.
			InGameUIHandler.Instance.collecedcoinstext.text = collectedcoinnum + "/"  + "3";
			
			print ("coin hit   :  " + collectedcoinnum);
			
			
			// Disabling the coin stops a second trigger from counting it twice.
			this.gameObject.SetActive (false);
		}
	}

}
