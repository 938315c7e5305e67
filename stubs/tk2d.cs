// Stand-in for 2D Toolkit (a renderer), not the toolkit: nothing is drawn; each piece keeps the
// sprite, clip, text and colour last set, so a host can read what the game chose. Buttons are
// pressed by calling the script's onClick, as tk2d's UI would.
using UnityEngine;

public class tk2dSprite : MonoBehaviour {
	public string atual;
	public Color color = Color.white;
	public void SetSprite(string nome) { atual = nome; }
}

public class tk2dSpriteAnimator : MonoBehaviour {
	public string atual;
	public int frame;
	public bool pausado;
	public void Play(string clip) { PlayFromFrame(clip, 0); }
	public void PlayFromFrame(string clip, int f) { atual = clip; frame = f; }
	public void Pause() { pausado = true; }
	public void Resume() { pausado = false; }
}

public class tk2dTextMesh : MonoBehaviour {
	public string text = "";
	public Color color = Color.white;
}

public class tk2dUIItem : MonoBehaviour {
}

public class tk2dUITextInput : MonoBehaviour {
	public string Text = "";
}
