// Stand-in for spine-unity (namespace Spine.Unity): SkeletonGraphic as a UI graphic whose AnimationState (the Spine
// stand-in) plays on the simulated clock, with or without a data asset (the art is not here); SkeletonDataAsset as a
// blank asset; SkeletonUtility and its bone for the constraint in src. Not the real package.
using UnityEngine;
using UnityEngine.UI;

namespace Spine.Unity
{
	public class SkeletonDataAsset : Object { }

	public class SkeletonGraphic : Graphic
	{
		public SkeletonDataAsset skeletonDataAsset;
		public string startingAnimation;
		public bool startingLoop;
		public float timeScale = 1f;
		internal Spine.AnimationState state;
		Skeleton skeleton;

		public SkeletonDataAsset SkeletonDataAsset { get { return skeletonDataAsset; } }
		public Spine.AnimationState AnimationState { get { Initialize(false); return state; } }
		public Skeleton Skeleton { get { Initialize(false); return skeleton; } }

		void Awake() { Initialize(false); }
		/// <summary>A new skeleton and state (the old state's handlers dropped), playing startingAnimation if set.</summary>
		public void Initialize(bool overwrite)
		{
			if (state != null && !overwrite) return;
			skeleton = new Skeleton();
			state = new Spine.AnimationState(this);
			if (!string.IsNullOrEmpty(startingAnimation)) state.SetAnimation(0, startingAnimation, startingLoop);
		}
		public void Clear() { state = null; skeleton = null; }
		/// <summary>Nothing is drawn; the animation runs on Engine.OnFrame.</summary>
		public void UpdateMesh() { }
		public void Update() { }
	}

	public class SkeletonUtilityBone : MonoBehaviour { }

	public class SkeletonUtility : MonoBehaviour
	{
		/// <summary>No bones are posed here: constraints are only accepted. They are typed MonoBehaviour because
		/// SkeletonUtilityConstraint is compiled with the game, after this assembly.</summary>
		public void RegisterConstraint(MonoBehaviour constraint) { }
		public void UnregisterConstraint(MonoBehaviour constraint) { }
	}
}
