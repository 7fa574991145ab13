/*
 * Offers setters for lens distortion intensity and depth-of-field focus distance on this
 * GameObject's post-process volume, whose settings are looked up in Start.
 */
using UnityEngine;
using UnityEngine.Rendering.PostProcessing;


public class Visuals : MonoBehaviour
{
    public PostProcessVolume postProcessEffect;
    public LensDistortion lensDistortion;
    public Vignette vignette;
    public DepthOfField depthOfField;

	// Start is called before the first frame update
	void Start()
    {
        postProcessEffect = GetComponent<PostProcessVolume>();
        postProcessEffect.profile.TryGetSettings(out lensDistortion);
        postProcessEffect.profile.TryGetSettings(out vignette);
        postProcessEffect.profile.TryGetSettings(out depthOfField);
	}

    /// <summary>
    /// The settings fields are filled in Start, so these setters depend on Start having run first.
    /// </summary>
    public void setDistortion(float value)
    {
        lensDistortion.intensity.value = value;
    }
    public void setDepthOfField(float value)
	{
        depthOfField.focusDistance.value = value;
	}

}
