/*
 * Keeps one persistent music object across scenes and exposes its AudioSource statically after
 * loading the main theme clip into it; Source returns null until Start has run.
 */
using UnityEngine;

public class BackgroundMusicSource : MonoBehaviour
{

    static AudioSource source;

	static BackgroundMusicSource instance;

	void Awake()
	{
        if (instance != null && instance != this)
        {
            Destroy(gameObject);
        }
		else
		{
			DontDestroyOnLoad(gameObject);
		}
	}

	void Start () {
		instance = this;
        source = GetComponent<AudioSource>();
        source.clip = Resources.Load("Music/main_theme_android") as AudioClip;
    }

    public static AudioSource Source()
    {
        return source;
    }

    // Update is called once per frame
    void Update () {

    }
}
