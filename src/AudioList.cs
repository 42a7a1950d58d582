using UnityEngine;

/// <summary>
/// Plays the game's sound effects and voice clips by name through the AudioSource on this
/// object, when sound effects are switched on. Its object is kept across scene loads (its
/// transform is GameManager.AudioListT, which follows the player's tank).
/// </summary>
[System.Serializable]
public class AudioList : MonoBehaviour {
	
	public AudioClip[] clips;
	public AudioClip[] voiceClips;
	
	public void Awake () {
		DontDestroyOnLoad(gameObject);
	}
	
	public void PlayClip (string name) {
		Play(clips, name);
	}
	
	public void PlayVO (string name) {
		Play(voiceClips, name);
	}
	
	void Play (AudioClip[] list, string name) {
		if (!GameManager.instance.can_sfx()) return;
		foreach (AudioClip clip in list) {
			if (clip.name == name) {
				audio.PlayOneShot(clip);
				return;
			}
		}
	}
}
