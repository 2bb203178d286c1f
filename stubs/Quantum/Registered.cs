// Stand-in for the Photon Quantum engine: types that Statics only registers (no physics, navigation,
// input devices or views in the stand-in).
namespace Quantum {
  /// <summary>
  /// These structs have no fields, unlike the Quantum ones, where for example Transform2D holds a
  /// position and a rotation.
  /// </summary>
  public struct AssetRef { }
  public struct BitSet1024 { }
  public struct BitSet128 { }
  public struct Button { }
  /// <summary>
  /// An empty enum, unlike the Quantum one, which names its callback flags; here only the zero
  /// value exists.
  /// </summary>
  public enum CallbackFlags { }
  public struct CharacterController2D { }
  public struct CharacterController3D { }
  public struct ColorRGBA { }
  public struct ComponentPrototypeRef { }
  public struct ComponentTypeRef { }
  public struct EntityPrototypeRef { }
  public struct FrameMetaData { }
  public struct FrameTimer { }
  public enum InputButtons { }
  public struct InputDirection { }
  public struct InputDirectionMagnitude { }
  public struct InputPitchYaw { }
  public struct LayerMask { }
  public struct MapEntityId { }
  public struct MapEntityLink { }
  public struct NavMeshAvoidanceAgent { }
  public struct NavMeshAvoidanceObstacle { }
  public struct NavMeshPathfinder { }
  public struct NavMeshRegionMask { }
  public struct NavMeshSteeringAgent { }
  public struct PhysicsBody2D { }
  public struct PhysicsBody3D { }
  public struct PhysicsCallbacks2D { }
  public struct PhysicsCallbacks3D { }
  public struct PhysicsCollider2D { }
  public struct PhysicsCollider3D { }
  public struct PhysicsEngineState { }
  public struct PhysicsJoints2D { }
  public struct PhysicsJoints3D { }
  public struct PhysicsQueryRef { }
  public struct PhysicsSceneSettings { }
  public struct Ptr { }
  public struct QBoolean { }
  public enum QueryOptions { }
  public struct Shape2D { }
  public struct Shape3D { }
  public struct Transform2D { }
  public struct Transform2DVertical { }
  public struct Transform3D { }
  public struct View { }
}

namespace Quantum.Physics2D {
  public struct DistanceJoint { }
  public struct HingeJoint { }
  public struct Hit { }
  public struct Joint { }
  public struct SpringJoint { }
}

namespace Quantum.Physics3D {
  public struct DistanceJoint3D { }
  public struct HingeJoint3D { }
  public struct Hit3D { }
  public struct Joint3D { }
  public struct SpringJoint3D { }
}
