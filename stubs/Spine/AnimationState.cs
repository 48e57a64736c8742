// Stands in for Spine's AnimationState (its track entry event delegate).
namespace Spine
{
    public partial class AnimationState
    {
        public delegate void TrackEntryDelegate(TrackEntry trackEntry);
    }
}
