using UnityEngine;

/// <summary>
/// This script can be used for generating at runtime sounds of the car.
/// </summary>
public class RCC_CreateAudioSource : MonoBehaviour {

    /// <summary>
    /// Equal zero min and max distances make a 2D sound, any other pair a fully 3D one; the source
    /// is finally parented under an "All Audio Sources" child of go, created on first use.
    /// </summary>
    public static AudioSource NewAudioSource(GameObject go, string audioName, float minDistance, float maxDistance, float volume, AudioClip audioClip, bool loop, bool playNow, bool destroyAfterFinished) {

        GameObject audioObject = new GameObject(audioName);
        audioObject.transform.position = go.transform.position;
        audioObject.transform.rotation = go.transform.rotation;
        audioObject.transform.parent = go.transform;
        audioObject.AddComponent<AudioSource>();
        audioObject.GetComponent<AudioSource>().minDistance = minDistance;
        audioObject.GetComponent<AudioSource>().maxDistance = maxDistance;
        audioObject.GetComponent<AudioSource>().volume = volume;
        audioObject.GetComponent<AudioSource>().clip = audioClip;
        audioObject.GetComponent<AudioSource>().loop = loop;

        if (minDistance == 0 && maxDistance == 0)
            audioObject.GetComponent<AudioSource>().spatialBlend = 0f;
        else
            audioObject.GetComponent<AudioSource>().spatialBlend = 1f;

        if (playNow) {
            audioObject.GetComponent<AudioSource>().playOnAwake = true;
            audioObject.GetComponent<AudioSource>().Play();
        } else {
            audioObject.GetComponent<AudioSource>().playOnAwake = false;
        }

        // The Destroy timer starts when the source is made, even if playNow is false, so a clip
        // that is not played yet is still removed after its length.
        if (destroyAfterFinished) {

            // If audio clip is removed or null before destroying audio source, script returns error.
            // So, if audio clip is null, we're directly destroying audio source. Otherwise, we're destroying audio source after length of audio clip.

            if (audioClip)
                Destroy(audioObject, audioClip.length);
            else
                Destroy(audioObject);

        }

        if (go.transform.Find("All Audio Sources")) {

            // The second SetParent keeps world position, unlike the one in the else branch; both
            // land at go's position because the object was already placed there.
            audioObject.transform.SetParent(go.transform.Find("All Audio Sources"));

        } else {

            GameObject manager = new GameObject("All Audio Sources");
            manager.transform.SetParent(go.transform, false);
            audioObject.transform.SetParent(manager.transform, false);

        }

        return audioObject.GetComponent<AudioSource>();        // returns new AudioSource

    }

    //  Adding high pass filter to audio source.
    public static void NewHighPassFilter(AudioSource source, float freq, int level) {

        if (source == null)
            return;

        // Each call adds another filter component; calling twice on one source stacks two filters.
        AudioHighPassFilter newFilter = source.gameObject.AddComponent<AudioHighPassFilter>();
        newFilter.cutoffFrequency = freq;
        newFilter.highpassResonanceQ = level;

    }

}
