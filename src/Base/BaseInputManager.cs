/*
 * Keeps a list of input listeners and, on frames after the static inputListenerChanged flag is
 * set, drops listeners marked toRemove and records in topGroup the highest inputGroup among those
 * that can receive input.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Base
{
	public abstract class BaseInputManager<T> : BaseSingleton<T> where T : BaseInputManager<T>
	{
		public int topGroup;
		
		[HideInInspector]
		public bool cameraLock, uiClicked;
		
		protected List<BaseInputListener> inputList = new List<BaseInputListener>();
		
		public static bool inputListenerChanged = false;
		
		public virtual void AddInputListener(BaseInputListener l)
		{
			inputList.Add(l);
		}
		
		protected virtual void Update()
		{
			if(inputListenerChanged)
			{
				topGroup = 0;
				for(int i = 0; i < inputList.Count; i++)
				{
					BaseInputListener l = inputList[i];
					if(l.toRemove)
					{
						inputList.Remove(l);
						// Step back so the listener that shifted into this index is not skipped.
						i--;
					}
					else if(l.CanReceiveInput())
					{
						if(l.inputGroup > topGroup)
							topGroup = l.inputGroup;
					}
				}
				inputListenerChanged = false;
			}
		}
	}
}
