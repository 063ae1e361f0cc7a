// Plain stand-in for Unity's Animation Rigging package: the IK constraint is a component that scripts hold.
namespace UnityEngine.Animations.Rigging
{
    public class TwoBoneIKConstraint : Behaviour { }
}
