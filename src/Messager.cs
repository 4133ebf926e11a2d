using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Events of the hunt. The weapon and the rocket raise them; the effects and the level listen.
/// </summary>
public static class Messager
{
    /// <summary>An animal was hit; isLast when the hit killed it.</summary>
    public static Action<Animal, List<Animal.HitResult>, bool> onAnimalHitAction;

    /// <summary>A shot hit the ground or a target instead of an animal.</summary>
    public static Action<RaycastHit, WeaponData> onEnvironmentHitAction;

    /// <summary>A weapon fired (isLastShow false) or stopped firing (true).</summary>
    public static Action<Weapon, bool, Vector3> OnWeaponEffectAction;

    public static Action<Weapon, Vector3> OnStartRocketAction;

    /// <summary>Something exploded at the position; name is the effect to show.</summary>
    public static Action<Vector3, string> OnExplosionAction;
}
