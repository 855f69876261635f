/*
 * Holds the hero's health and relays hero actions as static events. ApplyDamage lowers health,
 * clamps it at zero and raises NormalizedHealthLeft with health as a fraction of the total. Other
 * public methods forward pick-up, switch-person and landing moments to their subscribers. On
 * start, the right-leg collider is kept from colliding with the listed environment meshes and the
 * hero's own capsule, and it stays enabled only on certain levels.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HeroControllerExtension : MonoBehaviour
{
    

    public delegate void NormalizedHealth(float value);
    public static event NormalizedHealth NormalizedHealthLeft;
    public float healthLeft = 0.0f;
    public float totalHealth = 0.0f;


    public delegate void PickedUpPerson();
    public static event PickedUpPerson HasPickedUpPerson;

    public delegate void SwitchPerson();
    public static event SwitchPerson SwitchPersons;

    public GameObject miniGun;
    public GameObject rocketLauncher;
    public GameObject[] flyParticles;

    public CapsuleCollider rightLegCollider;
    public MeshCollider []environmentColliders;

    public delegate void LandingEffect();
    public static event LandingEffect OnLandingEffect;
    private bool healthDoubled;
    void OnEnable()
    {

        // Both values double together, once, so the normalized ratio stays unchanged.
        if (PlayerPrefs.GetInt(MyPlayerPrefs.doubleHealth) == 1 && !healthDoubled)
        {
            healthDoubled = true;
            healthLeft *= 2;
            totalHealth *= 2;
        }
    }

    private void Start()
    {
        for (int counter = 0; counter < environmentColliders.Length; counter++)
        {
            Physics.IgnoreCollision(rightLegCollider, environmentColliders[counter]);
        }

        Physics.IgnoreCollision(rightLegCollider, GetComponent<CapsuleCollider>());
        if (!LegColliderManager())
        {
            // The leg collider stays active only on the levels listed in LegColliderManager.
            rightLegCollider.enabled = false;
        }

    }

    public void ApplyDamage(float damage)
    {
        // The hit reaction on HeroCtrl runs before the health change, even when health is already
        // zero.
        GetComponent<HeroCtrl>().GotHit();
        // We need to decrease the health.
        healthLeft -= damage;

        // We do not want a negative health we want a 0 health int.
        if (healthLeft < 0)
        {
            healthLeft = 0;
        }

        // Now we need to update the health bar. For that we will send an event.
        float normalized = normalizeHealth();
        if (NormalizedHealthLeft != null)
        {
            NormalizedHealthLeft(normalized);
        }
    }

    float normalizeHealth()
    {
        return healthLeft / totalHealth;
    }

    public void pickupAnimHandler()
    {
        // Clears the pick-up animation flag and then has HeroCtrl change its animator, in that
        // order.
        GetComponent<HeroCtrl>().SetPickUpAnimValue(false);
        GetComponent<HeroCtrl>().ChangeAnimator();

    }

    public void HasPickedUp()
    {
        if(HasPickedUpPerson != null)
        {
            HasPickedUpPerson();
        }
    }

    public void SwitchPersonInHand()
    {
        if (SwitchPersons != null)
        {
            SwitchPersons();
        }

    }

    public void SetFlyParticles(bool check)
    {
    }


    void OnTriggerEnter(Collider other)
    {
        
    }

    public void ActiveCollider()
    {
        StopCoroutine(DeactivateCollider());
    }


    IEnumerator DeactivateCollider()
    {
        yield return new WaitForSeconds(1.5f);
    }

    bool LegColliderManager()
    {
        // Returns true only for levels 2, 4, 7, 8, 10, 11 and 12.
        switch(GameConstants.currentLevel)
        {
            case 2:
            case 4:
            case 7:
            case 8:
            case 10:
            case 11:
            case 12:
                return true;
            default:
                return false;
        }
    }

    public void HandleLandingEffect()
    {
        if(OnLandingEffect != null)
        {
            OnLandingEffect();
        }
    }
}
