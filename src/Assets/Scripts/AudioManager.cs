/*
 * Plays looping background music and cross-fades between tracks using two AudioSources added to
 * this object in Start. Callers reach the component through the static Instance, pick a track by
 * AudioTrack value, and SwapMusic maps it to one of the inspector-assigned clips. The flag
 * isPlayingTrack1 records which source is current. Each swap starts a one-second FadeTrack
 * coroutine that raises the other source while lowering the current one, and then flips the flag.
 */
using System.Collections;
using UnityEngine;

public class BGMcontroller : MonoBehaviour
{
    /// <summary>
    /// Set by Awake, so it points to the most recently awakened BGMcontroller.
    /// </summary>
    private static BGMcontroller instance;
    public AudioClip mainMenu, overview, heroes, inventory, fortress, market, blacksmith, artifacts, exped, research, blessings, dungeonDive, library, garden, computing,
    dojo, relics, settings, mapSelection, overworld, dungeon, secret, infinity, trial, tunnel, tavern, portals, factions, bestiary, resupply, tower, boss, wipeout;
    private AudioSource audioSource1, audioSource2;
    /// <summary>
    /// True when audioSource1 is the audible (current) source. The next fade targets the other
    /// source.
    /// </summary>
    public bool isPlayingTrack1;
    public static BGMcontroller Instance { get { return instance; } }

    private void Awake()
    {
        instance = this;
    }
    void Start()
    {
        // The sources exist only after Start, so calls to the public methods before then find null
        // sources.
        audioSource1 = gameObject.AddComponent<AudioSource>();
        audioSource2 = gameObject.AddComponent<AudioSource>();
        audioSource1.loop = true; audioSource2.loop = true;
        isPlayingTrack1 = true;
    }
    public void ChangeVolume(float volume)
    {
        // Adjusts only the current source. A source still fading out keeps the volume its
        // coroutine sets.
        if (isPlayingTrack1) { audioSource1.volume = volume; } else { audioSource2.volume = volume; }
    }
    public void SwapBack(float volume)
    {
        // Cancels any running fade so that two coroutines never write the volumes at once.
        StopAllCoroutines();
        // Fades back in whatever clip the non-current source still holds, which is normally the
        // track faded out last.
        if (isPlayingTrack1)
        { StartCoroutine(FadeTrack(audioSource2.clip, volume)); }
        else
        { StartCoroutine(FadeTrack(audioSource1.clip, volume)); }
        // FadeTrack runs up to its first yield inside StartCoroutine, so it reads the flag before
        // this flip.
        isPlayingTrack1 = !isPlayingTrack1;
    }
    public void SwapMusic(AudioTrack clipID, float volume) // If playing, first checks if track is already playing.
    {
        AudioClip audioClip;

        switch (clipID)
        {
            // AudioTrack values without a case leave the music unchanged.
            default: { return; }
            case AudioTrack.mainMenu: { audioClip = mainMenu; } break;
            case AudioTrack.overview: { audioClip = overview; } break;
            case AudioTrack.heroes: { audioClip = heroes; } break;
            case AudioTrack.inventory: { audioClip = inventory; } break;
            case AudioTrack.fortress: { audioClip = fortress; } break;
            case AudioTrack.marketplace: { audioClip = market; } break;
            case AudioTrack.blacksmith: { audioClip = blacksmith; } break;
            case AudioTrack.artifacts: { audioClip = artifacts; } break;
            case AudioTrack.expedition: { audioClip = exped; } break;
            case AudioTrack.research: { audioClip = research; } break;
            case AudioTrack.blessings: { audioClip = blessings; } break;
            case AudioTrack.dungeonDiving: { audioClip = dungeonDive; } break;
            case AudioTrack.library: { audioClip = library; } break;
            case AudioTrack.garden: { audioClip = garden; } break;
            case AudioTrack.computing: { audioClip = computing; } break;
            case AudioTrack.dojo: { audioClip = dojo; } break;
            case AudioTrack.relics: { audioClip = relics; } break;
            case AudioTrack.mapSelection: { audioClip = mapSelection; } break;
            case AudioTrack.overworld: { audioClip = overworld; } break;
            case AudioTrack.dungeon: { audioClip = dungeon; } break;
            case AudioTrack.secret: { audioClip = secret; } break;
            case AudioTrack.tunnel: { audioClip = tunnel; } break;
            case AudioTrack.infinity: { audioClip = infinity; } break;
            case AudioTrack.trial: { audioClip = trial; } break;
            case AudioTrack.tavern: { audioClip = tavern; } break;
            case AudioTrack.portals: { audioClip = portals; } break;
            case AudioTrack.faction: { audioClip = factions; } break;
            case AudioTrack.beastiary: { audioClip = bestiary; } break;
            case AudioTrack.resupply: { audioClip = resupply; } break;
            case AudioTrack.tower: { audioClip = tower; } break;
            case AudioTrack.boss: { audioClip = boss; } break;
            case AudioTrack.wipeout: { audioClip = wipeout; } break;

            case AudioTrack.settings: { audioClip = wipeout; } break;
        }

        // Requesting the clip that is already current does nothing, so repeated calls do not
        // restart the track.
        if (isPlayingTrack1) { if (audioSource1.clip == audioClip) { return; } }
        else { if (audioSource2.clip == audioClip) { return; } }

        StopAllCoroutines();
        StartCoroutine(FadeTrack(audioClip, volume));
        isPlayingTrack1 = !isPlayingTrack1;
    }

    private IEnumerator FadeTrack(AudioClip newClip, float volume)
    {
        // The fade length is fixed at one second of frame time.
        float timeToFade = 1f;
        float timeElapsed = 0f;

        if (isPlayingTrack1)
        {
            audioSource2.clip = newClip;
            audioSource2.Play();

            while (timeElapsed < timeToFade)
            {
                // With volume 0.8, at 0.25 seconds elapsed the incoming source is at 0.2 and the
                // outgoing source is at 0.6. The outgoing source starts at the full given volume,
                // even if an interrupted fade had lowered it.
                audioSource2.volume = Mathf.Lerp(0, volume, (timeElapsed / timeToFade));
                audioSource1.volume = Mathf.Lerp(volume, 0, (timeElapsed / timeToFade));
                timeElapsed += Time.deltaTime;

                yield return null;
            }
            // The faded-out source keeps its clip, which lets SwapBack restart it later.
            audioSource1.Stop();
        }
        else
        {
            audioSource1.clip = newClip;
            audioSource1.Play();

            while (timeElapsed < timeToFade)
            {
                audioSource1.volume = Mathf.Lerp(0, volume, (timeElapsed / timeToFade));
                audioSource2.volume = Mathf.Lerp(volume, 0, (timeElapsed / timeToFade));
                timeElapsed += Time.deltaTime;

                yield return null;
            }
            audioSource2.Stop();
        }
    }
    public void StopMusic()
    {
        // Leaves isPlayingTrack1 unchanged, so the next swap still targets the non-current source.
        if (audioSource1.isPlaying) { audioSource1.Stop(); }
        if (audioSource2.isPlaying) { audioSource2.Stop(); }
    }
}
