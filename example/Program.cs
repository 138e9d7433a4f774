// The engine's part for the game's first scene: the object that carries FirstLoading, stepped until it loads a scene.
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

new GameObject("FirstLoading").AddComponent<FirstLoading>();
int frames = 0;
while (SceneManager.GetActiveScene().buildIndex == 0 && frames++ < 100) Engine.Step();
PlayerPrefs.Save();

Console.WriteLine("scene loaded: " + SceneManager.GetActiveScene().buildIndex);
Console.WriteLine("graphLevel: " + PlayerPrefs.GetFloat("graphLevel"));
Console.WriteLine("targetFrameRate: " + Application.targetFrameRate);
Console.WriteLine("isIntroEnabled: " + PlayerPrefs.GetInt("isIntroEnabled"));
