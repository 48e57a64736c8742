// Stands in for Spine's TrackEntry, the animation entry its events hand out.
namespace Spine
{
    public partial class TrackEntry
    {
    }
}
