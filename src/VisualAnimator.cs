/*
 * Copies public float fields onto post-processing settings every frame, so changing those fields
 * drives the effects. Start finds each effect in the profile of the volume on this GameObject.
 * Update writes the motion blur shutter angle, the vignette and bloom intensity, the lens
 * distortion intensity, the depth-of-field focus distance, and the colour grading saturation and
 * contrast.
 */
using UnityEngine;
using UnityEngine.Rendering.PostProcessing;


public class VisualAnimator : MonoBehaviour
{
    public PostProcessVolume postProcessEffect;
    MotionBlur motionBlur;
    Vignette vignette;
    Bloom bloom;
    LensDistortion lensDistortion;
    DepthOfField depthOfField;
    ColorGrading color;

    public float _motionBlur;
    public float _vignette;
    public float _bloom;
    public float _lensDistortion;
    public float _depthField;
    public float _saturation;
    public float _contrast;

    // Start is called before the first frame update
    void Start()
    {
        // Replaces any volume assigned in the inspector with the one on this GameObject.
        postProcessEffect = GetComponent<PostProcessVolume>();
        postProcessEffect.profile.TryGetSettings(out lensDistortion);
        postProcessEffect.profile.TryGetSettings(out vignette);
        postProcessEffect.profile.TryGetSettings(out depthOfField);
        postProcessEffect.profile.TryGetSettings(out motionBlur);
        postProcessEffect.profile.TryGetSettings(out bloom);
        postProcessEffect.profile.TryGetSettings(out color);
    }

    // Update is called once per frame
    void Update()
    {
        // Each write needs TryGetSettings to have found that effect in Start; an effect missing
        // from the profile leaves its field unset.
        motionBlur.shutterAngle.value = _motionBlur;
        vignette.intensity.value = _vignette;
        bloom.intensity.value = _bloom;
        lensDistortion.intensity.value = _lensDistortion;
        depthOfField.focusDistance.value = _depthField;
        color.saturation.value = _saturation;
        color.contrast.value = _contrast;
    }
}
