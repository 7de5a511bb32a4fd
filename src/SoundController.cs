/*
 * Singleton that plays a looping music track and a looping sea sound on two AudioSources, and
 * spawns one-shot sound prefabs, each gated by the user's music or sound flag. Clips and prefabs
 * are loaded by name from Resources under Audio/.
 */
using UnityEngine;

public class SoundController : MonoBehaviour
{
    public AudioSource musicSea;
    public AudioSource musicGame;

    private static SoundController s;

    public static SoundController Self => s;

    private void Awake()
    {
        // A second instance logs an error and leaves the first one as Self.
        if (s != null)
        {
            Debug.LogError("SoundController is singleton");
            return;
        }
        s = this;
    }

    void Start()
    {
        GameMusic();
        SeaSound();
    }

    void Update()
    {

    }

    public void CoinFX()
    {
        PlaySoundOnce("coin");
    }
    
    public void GullFX(Transform _transform)
    {
        PlaySoundOnce("gull", _transform);
    }

    public void GameMusic()
    {
        PlayMusic("gameMusic");
    }

    public void SeaSound()
    {
        PlaySound("sea");
    }

    public void LifeFX()
    {
        PlaySoundOnce("life");
    }

    void PlayMusic(string name)
    {
        Debug.Log(UserController.User.IsMusicPlay);
        // With music off, the source is only paused; a later call with music on finds the same
        // clip and takes the else branch without reloading it.
        if (!UserController.User.IsMusicPlay)
        {
            musicGame.Pause();
            return;
        }

        // The clip is reloaded only when none is set or its name differs from the request, which
        // relies on the asset's name matching the name passed in.
        if (musicGame.clip == null || musicGame.clip.name != name)
        {
            musicGame.clip = Resources.Load<AudioClip>("Audio/" + name);
            musicGame.Stop();
            musicGame.loop = true;
            musicGame.Play();
        }
        else
        {
            musicGame.loop = true;
            musicGame.Play();
        }
    }

    void PlaySound(string name)
    {
        Debug.Log("Sound sea" + UserController.User.IsSoundPlay);
        if (!UserController.User.IsSoundPlay)
        {
            musicSea.Pause();
            return;
        }
        Debug.Log(musicSea.clip == null);
        if (musicSea.clip == null || musicSea.clip.name != name)
        {
            musicSea.clip = Resources.Load<AudioClip>("Audio/" + name);
            musicSea.Stop();
            musicSea.loop = true;
            musicSea.Play();
        }
        else
        {
            musicSea.loop = true;
            musicSea.Play();
        }
    }

    void PlaySoundOnce(string name)
    {
        PlaySoundOnce(name, transform);
    }

    void PlaySoundOnce(string name, Transform parent)
    {
        if(!UserController.User.IsSoundPlay)
            return;
        // Each call spawns a fresh prefab under parent and leaves playback to its Audio component;
        // GullFX uses this to place the sound at a given transform.
        GameObject obj =  Instantiate(Resources.Load<GameObject>("Audio/" + name), parent);
        Audio audio = obj.GetComponent<Audio>();
        audio.PlaySoundOnce();
    }
}
