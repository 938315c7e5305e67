// Stand-in for the ECPN push plug-in (a device service), not the plug-in: the token request is only
// logged, and ChamaApp, which can't start another app here, opens the market address.
using UnityEngine;

public class ECPNManager : MonoBehaviour {
	public bool pediuToken;
	public void RequestDeviceToken() {
		Debug.Log("ECPN RequestDeviceToken");
		pediuToken = true;
	}
	public static void ChamaApp(string pacote, string loja) { Application.OpenURL(loja); }
}
