/*
 * Static helpers that switch a UI Spine skeleton to another data asset and animation on track 0.
 */
using Spine.Unity;
using UnityEngine;
using Spine;


public class lzhspine : MonoBehaviour {

    public static TrackEntry change_anim_ui(SkeletonGraphic skeletonGraphic, SkeletonDataAsset asset, string anim, bool loop = true, chat_manager.begintalkoverAction action = null) {
        skeletonGraphic.Clear();
        skeletonGraphic.skeletonDataAsset = asset;
        skeletonGraphic.startingAnimation = anim;
        skeletonGraphic.Initialize(true);
        skeletonGraphic.Skeleton.SetToSetupPose();
        skeletonGraphic.UpdateMesh();
        skeletonGraphic.Initialize(true);
        TrackEntry trackEntry = skeletonGraphic.AnimationState.SetAnimation(0, anim, loop);
        if (action != null) {
            // The handler is added to the whole AnimationState rather than to the returned entry,
            // so action runs on every Complete event that state raises.
            skeletonGraphic.AnimationState.Complete += delegate (TrackEntry entry) {
                action();
            };
        }
        return trackEntry;
    }
    public static void change_anim_ui2(SkeletonGraphic skeletonGraphic, SkeletonDataAsset asset, string anim, bool loop) {
        // Without Initialize the new asset is only stored, and the animation is set on the
        // existing AnimationState.
        skeletonGraphic.skeletonDataAsset = asset;
        skeletonGraphic.AnimationState.SetAnimation(0, anim, loop);
    }
}
