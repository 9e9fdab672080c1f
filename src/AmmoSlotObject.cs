/*
 * Sets one ammo slot's fill arc and Z rotation. Once StartFade is set, it lerps its CanvasGroup
 * alpha each frame from 1 toward 0.3, advancing at FadeSpeed per second.
 */
using UnityEngine;
using UnityEngine.UI;

public class AmmoSlotObject : MonoBehaviour
{
    public Transform SlotTransform;
    public Image SlotImage;
    public CanvasGroup CG;

    float tParam;
    public float FadeSpeed;

    public bool StartFade;

    public void SetUpAmmoSlot(float ImageFillAmount, float Z_RotationValue)
    {
        SlotImage.fillAmount = ImageFillAmount;

        Vector3 tempRot = SlotTransform.localEulerAngles;
        tempRot.z = Z_RotationValue;
        SlotTransform.localEulerAngles = tempRot;
    }

    private void Update()
    {
        if(StartFade)
        {
            // tParam is never reset here, so a slot that has faded stays dim.
            tParam += Time.deltaTime * FadeSpeed;
            CG.alpha = Mathf.Lerp(1f, 0.3f, tParam);

            if(CG.alpha <= 0)
            {
                StartFade = false;
            }
        }
    }
}
