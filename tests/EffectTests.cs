/*
 * Checks the game's hit effects, its effect scripts and what a level scene sets up. Each test
 * starts a scene through Host, feeds it key presses, drags, taps and waits, and then reads object
 * and engine state. Pooled finds a spawned copy by its "(Clone)" name, so a test can tell whether
 * a later shot reuses the same instance. Where a test needs a saved player, it writes one before
 * the scene starts. The last test writes a second one after UnityHost.Reset, before starting
 * again.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Jobs 18 to 20: hit effects, the effect scripts and the scene loading script.</summary>
public class EffectTests : GameTest
{
    private static GameObject Pooled(string name)
    {
        // Direct children of the pool's transform are searched before every other host object, so
        // a pooled copy wins over a same-named loose one. FirstOrDefault gives null when nothing
        // matches, and the caller's next activeSelf read then throws.
        return SingletonUnity<PoolManager>.Instance.transform.Cast<Transform>().Select(t => t.gameObject).Concat(UnityHost.Objects).FirstOrDefault(o => o.name == name + "(Clone)");
    }

    [Fact]
    public void HitsShowBloodImpactAndMuzzleFlashFromThePoolAndReturnThem()
    {
        SavedPlayer();
        StartHunt("Level02");
        Host.Key(KeyCode.A);
        GameObject blood = Pooled("Blood_FX");
        GameObject flash = Pooled("rifle_fire");
        Assert.True(blood.activeSelf);
        // The killing hit plays six times faster.
        Assert.Equal(6f, blood.GetComponentInChildren<ParticleSystem>().playbackSpeed);
        // A precision of 0 compares the z positions rounded to whole numbers.
        Assert.Equal(40f, blood.transform.position.z, 0);
        Assert.True(flash.activeSelf);
        Assert.Equal("Bullet", flash.transform.parent.name);
        Host.Key(KeyCode.A);
        // After 0.8 s both effects have gone inactive, which is how a pooled copy shows it was
        // handed back.
        Host.Wait(0.8f);
        Assert.False(blood.activeSelf);
        Assert.False(flash.activeSelf);

        // Dragging down points the view at the ground, so the next shot makes a ground impact and
        // no blood.
        Host.Drag(0, -100);
        Host.Key(KeyCode.A);
        Host.Key(KeyCode.A);
        GameObject impact = Pooled("groundImpact");
        Assert.True(impact.activeSelf);
        Assert.Equal(0.05f, impact.transform.position.y, 3);
        Assert.Same(flash, Pooled("rifle_fire"));
        Assert.True(flash.activeSelf);
        Assert.Equal(0.35f, Game().MyLevelManager.CurrentVigilanceTime, 3);
        // The flash taken again is not hidden by the recycle still pending from its last shot.
        Host.Wait(0.53f);
        Host.Key(KeyCode.A);
        Host.Wait(0.17f);
        Assert.Same(flash, Pooled("rifle_fire"));
        Assert.True(flash.activeSelf);
    }

    [Fact]
    public void ARocketFliesToItsTargetAndExplodes()
    {
        // The extra lines are appended to the base player, equipping and owning the rocket weapon.
        SavedPlayer("UseWeapon=Rocket01", "Weapon_Rocket01=1");
        StartHunt("Level02");
        Host.Key(KeyCode.A);
        Host.Key(KeyCode.A);
        GameObject rocket = Pooled("rocket");
        Assert.True(rocket.activeSelf);
        Assert.Contains(AudioManager.RocketShotLoop, SingletonDontDestoryUnity<AudioManager>.Instance.Playing);
        // 0.6 s is enough for the rocket to arrive. By then the explosion is showing, the rocket
        // copy is inactive, its loop sound has stopped and the blast has played.
        Host.Wait(0.6f);
        Assert.True(Pooled("rocket_explosion").activeSelf);
        Assert.False(rocket.activeSelf);
        Assert.DoesNotContain(AudioManager.RocketShotLoop, SingletonDontDestoryUnity<AudioManager>.Instance.Playing);
        Assert.Contains(AudioManager.RocketBlast, SingletonDontDestoryUnity<AudioManager>.Instance.Played);
        Assert.Equal("Deer 1/2", Text("UILabelshowObjectData"));
        Assert.All(ListedUnity<Animal>.ALL, a => Assert.Equal(Animal.NoticeFlee, a.Notice));
    }

    [Fact]
    public void EffectScriptsPlayTheirStagesPushFadeRepeatRestartAndSetTheLayer()
    {
        Host.Start("Effects");
        // TweenAlpha components are read through their UITweener base, and their indexes are fixed
        // by child order, which the tweens[7] and tweens[0] checks rely on.
        UITweener[] tweens = Host.Find("BloodEffect").GetComponentsInChildren<TweenAlpha>();
        Rigidbody shell = Host.Find("BulletsForces").GetComponent<Rigidbody>();
        Assert.Equal(0, Host.Find("ChangeLayer").layer);
        Host.Wait(0.4f);
        Assert.False(shell.isKinematic);
        Assert.InRange(shell.force.x, 100f, 300f);
        // The expected 0.1 is written as 0.5 minus the 0.4 s just waited, compared to two
        // decimals.
        Assert.Equal(0.5f - 0.4f, Host.Find("MaterialAlphaFader").GetComponent<Renderer>().material.GetColor("_TintColor").a, 2);
        Assert.DoesNotContain(tweens, t => t.enabled);
        Host.Wait(0.2f);
        // At 0.6 s two tweens have started, where at 0.4 s none had.
        Assert.Equal(2, tweens.Count(t => t.enabled));
        Host.Wait(1.5f);
        Assert.True(tweens[7].enabled);
        Assert.True(Host.Find("ClockParticle").GetComponent<ParticleSystem>().isPlaying);
        // A reused overlay waits for its first threshold again.
        GameObject blood = Host.Find("BloodEffect");
        // Deactivating and reactivating restarts the overlay. 0.2 s later the first tween is still
        // off, where the first run had two on by 0.6 s.
        blood.SetActive(false);
        blood.SetActive(true);
        Host.Wait(0.2f);
        Assert.False(tweens[0].enabled);

        GameObject emitter = Host.Find("EmitParticle");
        emitter.SetActive(false);
        // The emitter's emit flag follows the object's active state both ways.
        Assert.False(emitter.GetComponent<ParticleEmitter>().emit);
        emitter.SetActive(true);
        Assert.True(emitter.GetComponent<ParticleEmitter>().emit);
        GameObject layered = Host.Find("ChangeLayer");
        layered.SetActive(false);
        // A layer set while the object is inactive is put back to 0 when it becomes active again.
        layered.layer = 8;
        layered.SetActive(true);
        Assert.Equal(0, layered.layer);
        shell.gameObject.SetActive(false);
        Assert.True(shell.isKinematic);
    }

    [Fact]
    public void ALevelSceneGetsTheGameScriptsAndItsResourcesAndLowPerformanceDropsTheLighting()
    {
        SavedPlayer();
        Host.Start("HuntLevel01");
        Assert.NotNull(Host.Find("GameScripts(Clone)").GetComponent<EffectManager>());
        Assert.Equal(InfraredManager.ShaderType.Environment, Host.Find("UIRoot").GetComponent<InfraredManager>().mCurrentShader);
        Assert.NotNull(Host.Find("UIRoot").GetComponent<ViewManager>());
        Assert.NotNull(Host.Find("HuntLevel01_res(Clone)"));
        Assert.True(RenderSettings.fog);
        // Reset clears the engine but not the test folder, and SavedPlayer then overwrites
        // PlayerPrefs.txt with the low-performance player.
        UnityHost.Reset();

        SavedPlayer("Performance=2");
        // Ambient light is read before the start so the doubling done by the low setting can be
        // checked against it.
        Color ambient = RenderSettings.ambientLight;
        Host.Start("HuntLevel01");
        Assert.Null(Host.Find("HuntLevel01_res(Clone)"));
        Assert.Empty(LightmapSettings.lightmaps);
        Assert.False(RenderSettings.fog);
        Assert.Equal(ambient.r * 2, RenderSettings.ambientLight.r, 3);
        Host.Wait(0.5f);
        // The tap starts the hunt so the HUD is built, and the low setting leaves out the infrared
        // and battery parts.
        Host.Tap();
        Assert.False(Shown("UIInfraredGameObject"));
        Assert.False(Shown("UIBatteryGameObject"));
    }
}
