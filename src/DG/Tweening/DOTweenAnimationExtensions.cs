/*
 * Component extension method returning whether the component is of type T.
 */
using UnityEngine;
using UnityEngine.UI;
namespace DG.Tweening {
	public static class DOTweenAnimationExtensions {
		public static bool IsSameOrSubclassOf<T>(this Component t){
			return t is T;
		}
	}
}
