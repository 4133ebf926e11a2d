// Stand-in for the game's sound player: it keeps what plays and outputs no sound.
using System.Collections.Generic;
using UnityEngine;

public class AudioManager : SingletonDontDestoryUnity<AudioManager>
{
    public const string MenuMusic = "MenuMusic";
    public const string BatteryUse = "BatteryUse";
    public const string UITimeup = "UITimeup";
    public const string ResultFly = "ResultFly";
    public const string RocketShotLoop = "RocketShotLoop";
    public const string RocketBlast = "RocketBlast";

    public string CurrentMusic = string.Empty;
    public List<string> Played = new List<string>();
    public List<string> Playing = new List<string>();

    public void PlaySound(string name)
    {
        Played.Add(name);
        Playing.Add(name);
    }

    public void PlayMusic(string name, bool loop)
    {
        CurrentMusic = name;
    }

    public void Stop(string name)
    {
        Playing.Remove(name);
    }
}
