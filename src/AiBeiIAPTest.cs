/*
 * Minimal test harness: Start initializes the payment SDK once with an app id and key pair, and
 * OnGUI draws one large button that buys product 1 with a callback that ignores the result.
 */
using UnityEngine;

public class AiBeiIAPTest : MonoBehaviour
{
	void Start()
	{
		// AiBei setting ......................................
		string appId = "YOUR_AIBEI_APP_ID";
		string privateKey = "YOUR_AIBEI_PRIVATE_KEY";
		string publicKey = "YOUR_AIBEI_PUBLIC_KEY";

		//初始化
		AiBei_IAP.init(appId, privateKey, publicKey);
	}


	void OnGUI()
	{
		GUI.skin.textArea.fontSize = 50;
		GUI.skin.button.fontSize = 50;

		if (GUI.Button(new Rect(100, 300, 450, 300), "payTest"))
		{
			//支付
			AiBei_IAP.BuyProduct(1,(bool suc,string result) => {});
		}
	}
}
