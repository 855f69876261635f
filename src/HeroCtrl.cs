using UnityEngine;

/// <summary>
/// The hero's animator calls that the hero scripts make.
/// </summary>
public class HeroCtrl : MonoBehaviour
{
    public RuntimeAnimatorController pickUpController;

    public void GotHit()
    {
        GetComponent<Animator>().SetTrigger("hit");
    }

    public void SetPickUpAnimValue(bool check)
    {
        GetComponent<Animator>().SetBool("pickUp", check);
    }

    public void ChangeAnimator()
    {
        GetComponent<Animator>().runtimeAnimatorController = pickUpController;
    }
}
