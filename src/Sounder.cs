/*
 * Plays named clips from StaticData.Audio through a pool of child AudioSources, which Refresh
 * creates or collects. Instance points at the last Sounder to wake. StaticData.Init must have
 * loaded Audio before Play or IsPlaying is called, since both look up the clip by name.
 */
using UnityEngine;

public class Sounder : MonoBehaviour 
{
	public static Sounder Instance;
	
	private AudioSource[] sources;
	public int SourcesCount = 5;
	
	void Awake ()
	{
		Instance = this;
		Refresh();
	}
	
	[ContextMenu("Refresh")]
	public void Refresh() 
	{
		// A child count that differs from SourcesCount rebuilds the whole pool; a matching count
		// reuses the existing children's sources.
		if (transform.childCount != SourcesCount)
		{
			for (int i = transform.childCount-1; i >= 0; i--) 
				DestroyImmediate (transform.GetChild(i).gameObject);
			
			sources = new AudioSource[SourcesCount];
			for (int i = 0; i < SourcesCount; i++) 
			{
				GameObject go = new GameObject("Source" + (i+1));
				go.transform.parent = transform;
				go.transform.localPosition = Vector3.zero;
				
				sources[i] = go.AddComponent<AudioSource>();
				sources[i].playOnAwake = false;
				sources[i].loop = false;
			}
		}
		else
			sources = GetComponentsInChildren<AudioSource>();
	}
	
	
	public void Play (string name) 
	{
		Play (name, 1);
	}
	
	public void Play (string name, float volume)
	{
		AudioClip clip = StaticData.Audio[name];
		
		foreach (AudioSource source in sources)
		{
			if (!source.isPlaying) 
			{
				source.clip = clip;
				source.volume = volume;
				source.Play();
				return;
			}
		}
		
		// When every source is busy, a random one is cut off and reused for the new clip.
		AudioSource randomSource = sources[Random.Range(0, SourcesCount)];
		randomSource.clip = clip;
		randomSource.volume = volume;
		randomSource.Play();
	}
 
	public bool IsPlaying(string name) 
	{
		AudioClip clip = StaticData.Audio[name];
		foreach (AudioSource source in sources) 
		{
			if (source.clip == clip && source.isPlaying) 
			{
				return true;
			}
		}
		return false;
	}
	
	public void PlayButtonSound() { Play("BtnDown"); }
}
