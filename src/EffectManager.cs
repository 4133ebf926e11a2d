/*
 * Spawns pooled hit, muzzle-flash, rocket and explosion effects in response to game events. Start
 * subscribes the handlers to Messager events, and OnDestroy removes them. Each handler takes an
 * object from PoolManager by resource path, places and activates it, and hands it back after a
 * delay through RecyleObject under the same path. Most visual effects are skipped below Medium
 * performance level. Target messages, rocket launch and explosion handling run at any level.
 */
using System.Collections.Generic;
using UnityEngine;

public class EffectManager : SingletonUnity<EffectManager>
{
    private string[] EnvironmentTag = new string[5]
    {
        "Untagged",
        "Water",
        "Stone",
        "Sand",
        "Grassland"
    };

    /// <summary>
    /// Maps a collider tag to an impact effect path. Init fills only two tags, and onEnvironmentHit
    /// falls back to the ground impact path for any other tag.
    /// </summary>
    private Dictionary<string, string> EnvironmentTagsDic = new Dictionary<string, string>();

    /// <summary>
    /// Holds the last muzzle flash spawned by OnWeaponEffect, so the final shot can return it
    /// early.
    /// </summary>
    private GameObject preEffectObjct;

    private void Start()
    {
        Messager.onAnimalHitAction += onAnimalHit;
        Messager.onEnvironmentHitAction += onEnvironmentHit;
        Messager.OnWeaponEffectAction += OnWeaponEffect;
        Messager.OnStartRocketAction += OnStartRocket;
        Messager.OnExplosionAction += OnExplosion;
        Init();
    }

    private void Init()
    {
        EnvironmentTagsDic.Add("Untagged", "Environment/groundImpact");
        EnvironmentTagsDic.Add("Water", "Environment/water_bullet_impact");
        if (Singleton<PerformanceManager>.Instance.GetCurrentPerFormanceLevel() >= PerformanceManager.PerformanceLevel.Medium)
        {
            // Preloads one ground impact instance so the first environment hit can be served from
            // the pool.
            SingletonUnity<PoolManager>.Instance.PreLoadGameObject(EnvironmentTagsDic["Untagged"], 1);
        }
    }

    public void onAnimalHit(Animal animal, List<Animal.HitResult> list, bool isLast)
    {
        if (Singleton<PerformanceManager>.Instance.GetCurrentPerFormanceLevel() < PerformanceManager.PerformanceLevel.Medium || list == null)
        {
            return;
        }
        Vector3 showBloodHitPoint = Animal.GetShowBloodHitPoint(list);
        string name = "AnimalHitFx/Blood_FX";
        GameObject blood = SingletonUnity<PoolManager>.Instance.ActiveGameObject(name);
        if (blood != null)
        {
            blood.transform.position = showBloodHitPoint;
            // Forward points from the hit point toward the camera, so the effect faces the viewer.
            blood.transform.forward = SingletonUnity<PlayerCamera>.Instance.transform.position - showBloodHitPoint;
            blood.SetActiveRecursively(true);
            ParticleSystem[] particles = blood.GetComponentsInChildren<ParticleSystem>();
            // A last hit plays the particles at six times normal speed and other hits at normal
            // speed. In both cases the object goes back to the pool after 0.7 s.
            if (isLast)
            {
                for (int i = 0; i < particles.Length; i++)
                {
                    particles[i].playbackSpeed = 6f;
                }
            }
            else
            {
                for (int i = 0; i < particles.Length; i++)
                {
                    particles[i].playbackSpeed = 1f;
                }
            }
            RecyleObject(0.7f, blood, name);
        }
    }

    public void onEnvironmentHit(RaycastHit hitInfo, WeaponData weaponData)
    {
        string path = null;
        string tag = hitInfo.collider.gameObject.tag;
        int layer = hitInfo.collider.gameObject.layer;
        // Layer 9 colliders get target handling before the performance check, so target messages
        // and SampleHarmonic hits happen even on low settings. The tag picks the message text, and
        // other tags send nothing.
        if (layer == 9)
        {
            if (tag == "TargetLung")
            {
                SingletonUnity<UIEventHandler>.Instance.Send("messageTestShoot", "Lung");
            }
            else if (tag == "TargetHeart")
            {
                SingletonUnity<UIEventHandler>.Instance.Send("messageTestShoot", "Heart");
            }
            else if (tag == "TargetBrain")
            {
                SingletonUnity<UIEventHandler>.Instance.Send("messageTestShoot", "Brain");
            }
            else if (tag == "Target")
            {
                SingletonUnity<UIEventHandler>.Instance.Send("messageTestShoot", "Body");
            }
            SampleHarmonic sampleHarmonic = hitInfo.collider.gameObject.GetComponent<SampleHarmonic>();
            if (sampleHarmonic == null)
            {
                // When the hit collider has no SampleHarmonic, the one two levels up its parent
                // chain is used.
                sampleHarmonic = hitInfo.collider.transform.parent.parent.GetComponent<SampleHarmonic>();
            }
            if (sampleHarmonic != null)
            {
                sampleHarmonic.Hit(weaponData);
            }
        }
        if (Singleton<PerformanceManager>.Instance.GetCurrentPerFormanceLevel() < PerformanceManager.PerformanceLevel.Medium)
        {
            return;
        }
        if (!EnvironmentTagsDic.TryGetValue(tag, out path))
        {
            path = "Environment/groundImpact";
        }
        GameObject impact = SingletonUnity<PoolManager>.Instance.ActiveGameObject(path);
        if (impact != null)
        {
            // Offset 0.05 along the surface normal and turned so its forward axis follows the
            // normal; it is returned after 3 s.
            impact.transform.position = hitInfo.point + hitInfo.normal * 0.05f;
            impact.transform.rotation = Quaternion.LookRotation(hitInfo.normal);
            impact.SetActiveRecursively(true);
            RecyleObject(3f, impact, path);
        }
    }

    private void RecyleObject(float time, GameObject myobject, string name)
    {
        // Delegates the return to PoolManager with the pool name and a delay in seconds.
        // OnWeaponEffect passes 0 for an immediate return.
        SingletonUnity<PoolManager>.Instance.Destory(myobject, name, time);
    }

    public void OnWeaponEffect(Weapon weapon, bool isLastShow, Vector3 endPosition)
    {
        if (Singleton<PerformanceManager>.Instance.GetCurrentPerFormanceLevel() < PerformanceManager.PerformanceLevel.Medium)
        {
            return;
        }
        string path = "WeaponFire/" + weapon.CurrentWeaponData.weaponfireName;
        // On the last shot, the stored flash is returned at once under the current weapon's flash
        // path, and the reference is cleared.
        if (isLastShow)
        {
            if (preEffectObjct != null)
            {
                RecyleObject(0f, preEffectObjct, path);
            }
            preEffectObjct = null;
        }
        else if (!weapon.IsScopeEnable || weapon.SightType == Sight.SightType.None)
        {
            // A flash is spawned only when the scope is off or the weapon has no sight. It is
            // parented to BulletTransform at zero local offset and rotation so it follows the
            // muzzle, and it is returned after 0.7 s.
            GameObject flash = SingletonUnity<PoolManager>.Instance.ActiveGameObject(path);
            if (flash != null)
            {
                flash.transform.parent = weapon.BulletTransform;
                flash.transform.localPosition = Vector3.zero;
                flash.transform.localEulerAngles = Vector3.zero;
                flash.SetActiveRecursively(true);
                preEffectObjct = flash;
                RecyleObject(0.7f, flash, path);
            }
        }
    }

    public void OnStartRocket(Weapon weapon, Vector3 endPosition)
    {
        // Runs at any performance level. RocketControl receives the muzzle position and the end
        // point, and the rocket loop sound starts with it.
        string name = "WeaponBullets/rocket";
        GameObject rocket = SingletonUnity<PoolManager>.Instance.ActiveGameObject(name);
        if (rocket != null)
        {
            rocket.transform.parent = weapon.BulletTransform;
            rocket.transform.localPosition = Vector3.zero;
            rocket.transform.localEulerAngles = Vector3.zero;
            rocket.SetActiveRecursively(true);
            RocketControl rocketControl = rocket.GetComponent<RocketControl>();
            rocketControl.Init(weapon, weapon.BulletTransform.position, endPosition);
            SingletonDontDestoryUnity<AudioManager>.Instance.PlaySound(AudioManager.RocketShotLoop);
        }
    }

    public void OnExplosion(Vector3 position, string name)
    {
        // The rocket loop sound stops even when no explosion object is available. The blast sound
        // plays only with a spawned explosion, which is returned after 2 s.
        SingletonDontDestoryUnity<AudioManager>.Instance.Stop(AudioManager.RocketShotLoop);
        GameObject explosion = SingletonUnity<PoolManager>.Instance.ActiveGameObject(name);
        if (explosion != null)
        {
            explosion.transform.position = position;
            explosion.SetActiveRecursively(true);
            RecyleObject(2f, explosion, name);
            SingletonDontDestoryUnity<AudioManager>.Instance.PlaySound(AudioManager.RocketBlast);
        }
        SetFlee();
    }

    private void SetFlee()
    {
        // Sends Notify(0, null) to every Animal in ListedUnity<Animal>.ALL, whatever the explosion
        // position.
        List<Animal> animals = ListedUnity<Animal>.ALL;
        for (int i = 0; i < animals.Count; i++)
        {
            animals[i].Notify(0, null);
        }
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        Messager.onAnimalHitAction -= onAnimalHit;
        Messager.onEnvironmentHitAction -= onEnvironmentHit;
        Messager.OnWeaponEffectAction -= OnWeaponEffect;
        Messager.OnStartRocketAction -= OnStartRocket;
        Messager.OnExplosionAction -= OnExplosion;
    }
}
