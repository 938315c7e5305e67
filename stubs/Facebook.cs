// Stand-in for the Facebook SDK for Unity (a sign-in service), not the SDK: Login signs in the
// account the host set in FB.conta, or fails with none set; "me/" answers that account's profile.
// Every callback arrives on a later frame, as the real service's do.
using System;
using System.Text.Json;
using UnityEngine;

namespace Facebook {
	public enum HttpMethod { GET, POST }
}

public class FBResult {
	public string Text, Error;
	public FBResult(string text, string error) { Text = text; Error = error; }
}

public class FBConta {
	public string id, token, first_name, last_name, email;
}

public static class FB {
	public static FBConta conta;
	public static bool IsLoggedIn;
	public static string UserId = "", AccessToken = "";

	public static void Init(Action pronto, Action<bool> esconde) { Motor.Adia(pronto); }
	public static void Login(string escopo, Action<FBResult> callback) {
		FBConta c = conta;
		Motor.Adia(() => {
			if(c == null) {
				callback(new FBResult("", "login failed"));
				return;
			}
			IsLoggedIn = true;
			UserId = c.id;
			AccessToken = c.token;
			callback(new FBResult("{}", null));
		});
	}
	public static void API(string query, Facebook.HttpMethod metodo, Action<FBResult> callback) {
		FBConta c = IsLoggedIn && query == "me/" ? conta : null;
		Motor.Adia(() => callback(c == null ? new FBResult("", "not found")
			: new FBResult(JsonSerializer.Serialize(c, new JsonSerializerOptions { IncludeFields = true }), null)));
	}
	public static void Logout() {
		IsLoggedIn = false;
		UserId = AccessToken = "";
	}
}
