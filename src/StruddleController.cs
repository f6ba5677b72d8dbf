/*
 * Drives three ConfigurableJoint linear limits from two touch sliders, raising and lowering a main
 * hydraulic joint and a pair of hand joints with matching sounds. FixedUpdate calls GetInputs only
 * while the RCC_CarControllerV3 on this object has canControl. The slider callbacks feed mainValue
 * and handValue, and the touch panels decide whether those values move the joints. Index 2 is the
 * main joint and indexes 0 and 1 are the hands. HydraulicLimit's mainDown gates both the lowering
 * of the main joint and its warning clip.
 */
using _1EasyParking.Scripts;
using UnityEngine;
using UnityEngine.UI;

public class StruddleController : MonoBehaviour
{
    public Rigidbody[] motionObj;
    /// <summary>
    /// Sized for three joints: motionObj must not be longer, and GetInputs indexes all three.
    /// </summary>
    ConfigurableJoint[] motionConfigJoint = new ConfigurableJoint[3]; 
    /// <summary>
    /// SoftJointLimit is a struct, so these are copies that must be written back to linearLimit
    /// after each change.
    /// </summary>
    SoftJointLimit[] motionSoftJointLimits = new SoftJointLimit[3]; 
    HydraulicLimit hydraulicLimit;

    public Slider mainSlider;
    public Slider handSlider;
    float mainValue;
    float handValue;

    bool sliderMain;

    SpriteTouchPanelH touchDirectionH;
    SpriteTouchPanelV touchDirectionV;

    public AudioClip mStart;
    public AudioClip mLoop;
    public AudioClip mEnd;
    public AudioClip mWarning;

    public AudioClip hLoop;

    /// <summary>
    /// True means the start clip may fire. It goes false while a sound cycle runs and turns true
    /// again once input returns to zero.
    /// </summary>
    bool mHydraulicOn;
    bool hHydraulicOn;

    AudioSource mAudio;
    AudioSource hAudio;

    // Start is called before the first frame update
    void Start()
    {
        for (int i = 0; i < motionObj.Length; i++)
        {
            motionConfigJoint[i] = motionObj[i].GetComponent<ConfigurableJoint>();
            motionSoftJointLimits[i] = motionConfigJoint[i].linearLimit;
        }

        hydraulicLimit = FindObjectOfType<HydraulicLimit>();
        touchDirectionV = mainSlider.GetComponent<SpriteTouchPanelV>();
        touchDirectionH = handSlider.GetComponent<SpriteTouchPanelH>();
        hydraulicLimit.mainDown = true;

        AudioSource[] audios = GetComponents<AudioSource>();
        // Needs two AudioSources on this object: the first for the main joint, the second for the
        // hands.
        mAudio = audios[0];
        hAudio = audios[1];

        mHydraulicOn = true;
        hHydraulicOn = true;
    }

    public void MainHydraulic(Slider slider)
    {
        mainValue = slider.value; 
    }

    public void HandHydraulic(Slider slider)
    {
        handValue = slider.value;
    }

    public void GetInputs()
    {
        if (touchDirectionV.touchedV)
        {
            
            if (motionSoftJointLimits[2].limit < 2.5f && mainValue > 0)
            {
                // The check runs before the add, so the limit can pass 2.5 by one step. Inside
                // FixedUpdate, Time.deltaTime is the fixed step, e.g. a mainValue of 1 at 0.02 s
                // adds 0.03.
                motionSoftJointLimits[2].limit += mainValue * Time.deltaTime * 1.5f;
                motionConfigJoint[2].linearLimit = motionSoftJointLimits[2];
                mAudio.pitch = 0.65f + mainValue;
            }

            // Lowering runs at two thirds of the raising rate and only while mainDown is true.
            if (motionSoftJointLimits[2].limit > 0 && mainValue < 0 && hydraulicLimit.mainDown == true)
            {
                motionSoftJointLimits[2].limit += mainValue * Time.deltaTime;
                motionConfigJoint[2].linearLimit = motionSoftJointLimits[2];
                mAudio.pitch = 0.65f + (mainValue * -1);
            }
        }

        if (touchDirectionH.touchedH)
        {
            for (int i = 0; i < 2; i++)
            {
                if (motionSoftJointLimits[i].limit > 0 && handValue < 0)
                {
                    motionSoftJointLimits[i].limit += handValue * Time.deltaTime;
                    motionConfigJoint[i].linearLimit = motionSoftJointLimits[i];
                    hAudio.pitch = 0.75f + (handValue * -1);
                }

                // Both hand joints move together between 0 and about 0.24, at the slider value per
                // second.
                if (motionSoftJointLimits[i].limit < 0.24f && handValue > 0)
                {
                    motionSoftJointLimits[i].limit += handValue * Time.deltaTime;
                    motionConfigJoint[i].linearLimit = motionSoftJointLimits[i];
                    hAudio.pitch = 0.75f + handValue;
                }
            }
        }
                
        // Releasing a panel sets its slider back to 0.
        if(!touchDirectionV.touchedV)
        {
            mainSlider.value = 0;
        }

        if (!touchDirectionH.touchedH)
        {
            handSlider.value = 0;
        }

        // Audio
        if (mainValue != 0)
        {
            if (mHydraulicOn)
            {
                PlayAudioHydraulicM();
            }            
        }
        else
        {
            mAudio.pitch = 1f;

            // On release, the end clip plays once and the flag re-arms the start sound.
            if (!mHydraulicOn)
            {
                mAudio.clip = mEnd;
                mAudio.Play();
                mAudio.loop = false;
                mHydraulicOn = true;
            }          
        }

        if (handValue != 0)
        {
            if (hHydraulicOn)
            {
                PlayAudioHydraulicH();
            }
        }
        else
        {
            hAudio.pitch = 1f;

            if (!hHydraulicOn)
            {
                hAudio.clip = mEnd;
                hAudio.Play();
                hAudio.loop = false;
                hHydraulicOn = true;
            }
        }
    }

    void PlayAudioHydraulicM()
    {
        mAudio.clip = mStart;
        mAudio.Play();
        // The loop clip takes over after 0.3 s, but only if the main joint is still being driven.
        Invoke("CallLoopM", 0.3f);
        mHydraulicOn = false;
    }

    void CallLoopM()
    {
        if (mainValue != 0)
        {
            mAudio.loop = true;
            mAudio.clip = mLoop;
            mAudio.Play();

            // When mainDown is false, the warning clip replaces the loop and keeps looping.
            if (!hydraulicLimit.mainDown)
            {
                mAudio.clip = mWarning;
                mAudio.Play();
            }        
        }
    }

    void PlayAudioHydraulicH()
    {
        hAudio.clip = mStart;
        hAudio.Play();
        Invoke("CallLoopH", 0.3f);
        hHydraulicOn = false;
    }

    void CallLoopH()
    {
        if (handValue != 0)
        {
            hAudio.loop = true;
            hAudio.clip = hLoop;
            hAudio.Play();
        }
    } 

    // Update is called once per frame
    void Update()
    {
    }

    void FixedUpdate()
    {
        if (GetComponent<RCC_CarControllerV3>().canControl)
        {
            GetInputs();
        }
    }
}
