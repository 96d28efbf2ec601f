// The start: registers the scene, loads it and runs the engine's frames until the game quits.
using UnityEngine;
using UnityEngine.SceneManagement;

SceneManager.RegisterScene("SampleScene", SampleScene.Build);
SceneManager.LoadScene("SampleScene");
Engine.Run();
