/*
 * Plays two short pulses at start as appended LeanTween sequences. cube1 scales to 3 in 0.1 s and
 * then to 5.6 in 0.2 s. The light's range rises from 8 to 12 and falls back to 8 with the same
 * timings.
 */
using UnityEngine;
using UnityEngine.UI;



public class Testing243 : MonoBehaviour
{
    public GameObject cube1;
    public Light light;
    public RectTransform imageRectTransform;

    private void Start()
    {
        LeanTween.sequence(true)
        .append(
        LeanTween.scale(cube1, Vector3.one * 3f, 0.1f))
        .append(
        LeanTween.scale(cube1, Vector3.one * 5.6f, 0.2f));

        LeanTween.sequence(true)
        .append(
        LeanTween.value(light.gameObject, (float f) => { light.range = f; }, 8f, 12f, 0.1f))
        .append(
        LeanTween.value(light.gameObject, (float f) => { light.range = f; }, 12f, 8, 0.2f));
    }

    private void Update()
    {

    }
}
