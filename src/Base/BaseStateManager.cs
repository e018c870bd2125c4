/*
 * Singleton that pauses the game through Time.timeScale, holds a string-keyed data dictionary and
 * loads scenes asynchronously. LoadScene starts the load with activation held back, and
 * WaitForSceneToLoad decides when the new scene may activate.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using System;

namespace Base
{
	public abstract class BaseStateManager<T> : BaseSingleton<T> where T : BaseStateManager<T> 
	{
		public bool paused;
		
		public Dictionary<string, object> data = new Dictionary<string, object>();
		
		public virtual void Pause(bool p)
		{
			paused = p;
			if(paused)
				Time.timeScale = 0;
			else
				Time.timeScale = 1;
		}
		
		public virtual void TogglePause()
		{
			Pause(!paused);
		}
		
		public virtual void LoadScene(string sceneName, bool removeCurrentScene = true, Action onLoadFunction = null, float waitAfterLoaded = 0f, float minLoadTime = 0f)
		{
			AsyncOperation asyncOperation = SceneManager.LoadSceneAsync(sceneName, removeCurrentScene ? LoadSceneMode.Single : LoadSceneMode.Additive);
			// With activation disabled, Unity holds progress at 0.9, which is the value
			// WaitForSceneToLoad polls for.
			asyncOperation.allowSceneActivation = false;
			SceneChangeData sceneChangeData = new SceneChangeData(asyncOperation, removeCurrentScene, onLoadFunction, waitAfterLoaded, minLoadTime);
			StartCoroutine("WaitForSceneToLoad", sceneChangeData);
		}
		
		protected class SceneChangeData
		{
			public bool removeCurrentScene = true;
			public AsyncOperation asyncOperation;
			public Action onLoadFunction;
			public float waitAfterLoaded;
			public float minLoadTime;
			public SceneChangeData(AsyncOperation asyncOperation, bool removeCurrentScene, Action onLoadFunction, float waitAfterLoaded, float minLoadTime)
			{
				this.asyncOperation = asyncOperation;
				this.removeCurrentScene = removeCurrentScene;
				this.onLoadFunction = onLoadFunction;
				this.waitAfterLoaded = waitAfterLoaded;
				this.minLoadTime = minLoadTime;
			}			
		}
		
		protected virtual IEnumerator WaitForSceneToLoad(SceneChangeData sceneChangeData)
		{
			yield return StartCoroutine(BaseQuick.WaitForRealTime(sceneChangeData.minLoadTime));
			while(true)
			{
				// Checked after each 0.1 wait, once minLoadTime has passed.
				if(sceneChangeData.asyncOperation.progress >= 0.9f)
				{
					// onLoadFunction runs once the load is ready, before the wait and before
					// activation.
					if(sceneChangeData.onLoadFunction != null)
						sceneChangeData.onLoadFunction();
					float time = 0;
					if(sceneChangeData.removeCurrentScene)
					{
						// When the current scene is replaced, existing objects are removed with
						// transitions and the returned time is waited out; a time of 0.5 with
						// waitAfterLoaded 1 waits 1 before activation.
						time = BaseQuick.RemoveAllWithTransition(null, false);
					}
					yield return StartCoroutine(BaseQuick.WaitForRealTime(Mathf.Max(time, sceneChangeData.waitAfterLoaded)));
					sceneChangeData.asyncOperation.allowSceneActivation = true;
					break;
				}
				else
				{
					yield return StartCoroutine(BaseQuick.WaitForRealTime(0.1f));
				}
			}
		}
	}
}
