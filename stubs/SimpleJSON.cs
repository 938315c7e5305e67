// Replacement for SimpleJSON (not served by NuGet), written from the game's calls: a JSON tree in
// which a missing key gives a node that equals null, reads as "" and 0, and adds itself to its
// parent once it is given a value. Parsing is handed to System.Text.Json; leaves are written as
// strings, which Parse reads back.
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;

namespace SimpleJSON {
	public static class JSON {
		public static JSONNode Parse(string texto) {
			if(string.IsNullOrWhiteSpace(texto)) return null;
			using(JsonDocument d = JsonDocument.Parse(texto)) return JSONNode.De(d.RootElement);
		}
	}

	public class JSONNode {
		Dictionary<string, JSONNode> filhos;
		List<JSONNode> lista;
		string valor = "";
		JSONNode pai;
		string chave;
		bool falta;

		JSONNode() {}
		JSONNode(JSONNode pai, string chave) {
			this.pai = pai;
			this.chave = chave;
			falta = true;
		}

		internal static JSONNode De(JsonElement e) {
			JSONNode n = new JSONNode();
			if(e.ValueKind == JsonValueKind.Object) n.filhos = e.EnumerateObject().ToDictionary(p => p.Name, p => De(p.Value));
			else if(e.ValueKind == JsonValueKind.Array) n.lista = e.EnumerateArray().Select(De).ToList();
			else if(e.ValueKind == JsonValueKind.String) n.valor = e.GetString();
			else if(e.ValueKind != JsonValueKind.Null) n.valor = e.GetRawText();
			return n;
		}

		void Fixa() {
			if(!falta) return;
			falta = false;
			pai[chave] = this;
		}

		public JSONNode this[string k] {
			get {
				JSONNode n;
				if(filhos != null && filhos.TryGetValue(k, out n)) return n;
				return new JSONNode(this, k);
			}
			set {
				Fixa();
				if(filhos == null) filhos = new Dictionary<string, JSONNode>();
				filhos[k] = value;
			}
		}

		public string Value {
			get { return valor; }
			set {
				Fixa();
				valor = value ?? "";
				filhos = null;
				lista = null;
			}
		}

		public int AsInt {
			get { int i; int.TryParse(valor, out i); return i; }
			set { Value = value.ToString(); }
		}

		public static implicit operator JSONNode(string s) { return new JSONNode { valor = s ?? "" }; }
		public static implicit operator string(JSONNode n) { return n == null ? null : n.valor; }
		public static bool operator ==(JSONNode a, object b) {
			if(b == null) return ReferenceEquals(a, null) || a.falta;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(JSONNode a, object b) { return !(a == b); }
		public override bool Equals(object o) { return this == o; }
		public override int GetHashCode() { return base.GetHashCode(); }

		public override string ToString() {
			if(filhos != null) return "{" + string.Join(",", filhos.Select(p => JsonSerializer.Serialize(p.Key) + ":" + p.Value.ToString())) + "}";
			if(lista != null) return "[" + string.Join(",", lista) + "]";
			return JsonSerializer.Serialize(valor);
		}
	}
}
