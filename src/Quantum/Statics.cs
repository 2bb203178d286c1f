namespace Quantum {
  using Photon.Deterministic;

  /// <summary>
  /// Static class and constructor used to initialize static delegates.
  /// Also contains user callbacks for custom Enums and ComponentType serializers.
  /// </summary>
  public class Statics {
    public static FrameSerializer.Delegate SerializeSpellId;
    public static FrameSerializer.Delegate SerializeDecoySlot;
    public static FrameSerializer.Delegate SerializeStatus;
    public static FrameSerializer.Delegate SerializeFogTile;
    public static FrameSerializer.Delegate SerializeTile;
    public static FrameSerializer.Delegate SerializeObstacleTile;
    public static FrameSerializer.Delegate SerializeInput;

    /// <summary>
    /// Callback that is the entry point for the Unity libraries and used to initialize stuff.
    /// </summary>
    [UnityEngine.RuntimeInitializeOnLoadMethod]
#if QUANTUM_PRESERVE
    [UnityEngine.Scripting.Preserve]
#endif
    public static void Init() { }

    // static constructor that will register type ids
    unsafe static Statics() {
      InitComponentTypeIdGen();
      InitStaticDelegatesGen();
    }

    // called when the code is initializing
    // registers the simulation types and their sizes
    public static void RegisterSimulationTypes(TypeRegistry typeRegistry) {
      RegisterSimulationTypesGen(typeRegistry);
    }

    private unsafe static void InitComponentTypeIdGen() {
      var builder = ComponentTypeId.Reset(25);

      builder = builder.AddBuiltInComponents();
      builder = builder.Add<CombatState>(CombatState.Serialize, null, null, ComponentFlags.Singleton);
      builder = builder.Add<Combatant>(Combatant.Serialize, null, null, ComponentFlags.None);
      builder = builder.Add<FogSingleton>(FogSingleton.Serialize, null, null, ComponentFlags.Singleton);
      builder = builder.Add<GridSingleton>(GridSingleton.Serialize, null, null, ComponentFlags.Singleton);
      builder = builder.Add<Obstacle>(Obstacle.Serialize, null, null, ComponentFlags.None);
      builder = builder.Add<ObstacleSingleton>(ObstacleSingleton.Serialize, null, null, ComponentFlags.Singleton);

      builder.Finish();
    }

    // assigns serializer delegates
    private unsafe static void InitStaticDelegatesGen() {
      // user delegates for custom type serializers
      SerializeSpellId = delegate (void* v, FrameSerializer s) { s.Stream.Serialize((byte*)v); };
      SerializeDecoySlot = DecoySlot.Serialize;
      SerializeStatus = Status.Serialize;
      SerializeFogTile = FogTile.Serialize;
      SerializeTile = Tile.Serialize;
      SerializeObstacleTile = ObstacleTile.Serialize;
      SerializeInput = Input.Serialize;
    }

    // called when the code is initializing
    // registers the simulation types and their sizes
    private static void RegisterSimulationTypesGen(TypeRegistry typeRegistry) {
      typeRegistry.Register(typeof(AssetGuid), 8);
      typeRegistry.Register(typeof(AssetRef), 8);
      typeRegistry.Register(typeof(BitSet1024), 128);
      typeRegistry.Register(typeof(BitSet128), 16);
      typeRegistry.Register(typeof(BitSet2048), 256);
      typeRegistry.Register(typeof(BitSet256), 32);
      typeRegistry.Register(typeof(BitSet4096), 512);
      typeRegistry.Register(typeof(BitSet512), 64);
      typeRegistry.Register(typeof(BitSet6), 8);
      typeRegistry.Register(typeof(Button), 12);
      typeRegistry.Register(typeof(CallbackFlags), 4);
      typeRegistry.Register(typeof(CharacterController2D), 48);
      typeRegistry.Register(typeof(CharacterController3D), 56);
      typeRegistry.Register(typeof(ColorRGBA), 4);
      typeRegistry.Register(typeof(CombatPhase), 1);
      typeRegistry.Register(typeof(CombatState), 28);
      typeRegistry.Register(typeof(Combatant), 840);
      typeRegistry.Register(typeof(ComponentPrototypeRef), 16);
      typeRegistry.Register(typeof(ComponentTypeRef), 4);
      typeRegistry.Register(typeof(DecoyKind), 1);
      typeRegistry.Register(typeof(DecoySlot), 20);
      typeRegistry.Register(typeof(Physics2D.DistanceJoint), 56);
      typeRegistry.Register(typeof(Physics3D.DistanceJoint3D), 72);
      typeRegistry.Register(typeof(EntityPrototypeRef), 16);
      typeRegistry.Register(typeof(EntityRef), 8);
      typeRegistry.Register(typeof(Photon.Deterministic.FP), 8);
      typeRegistry.Register(typeof(Photon.Deterministic.FPBounds2), 32);
      typeRegistry.Register(typeof(Photon.Deterministic.FPBounds3), 48);
      typeRegistry.Register(typeof(Photon.Deterministic.FPMatrix2x2), 32);
      typeRegistry.Register(typeof(Photon.Deterministic.FPMatrix3x3), 72);
      typeRegistry.Register(typeof(Photon.Deterministic.FPMatrix4x4), 128);
      typeRegistry.Register(typeof(Photon.Deterministic.FPQuaternion), 32);
      typeRegistry.Register(typeof(Photon.Deterministic.FPVector2), 16);
      typeRegistry.Register(typeof(Photon.Deterministic.FPVector3), 24);
      typeRegistry.Register(typeof(FogSingleton), 2000);
      typeRegistry.Register(typeof(FogTile), 20);
      typeRegistry.Register(typeof(FrameMetaData), 44);
      typeRegistry.Register(typeof(FrameTimer), 8);
      typeRegistry.Register(typeof(GridSingleton), 2408);
      typeRegistry.Register(typeof(Physics2D.HingeJoint), 80);
      typeRegistry.Register(typeof(Physics3D.HingeJoint3D), 136);
      typeRegistry.Register(typeof(Physics2D.Hit), 72);
      typeRegistry.Register(typeof(Physics3D.Hit3D), 88);
      typeRegistry.Register(typeof(Input), 4);
      typeRegistry.Register(typeof(InputButtons), 4);
      typeRegistry.Register(typeof(InputDirection), 4);
      typeRegistry.Register(typeof(InputDirectionMagnitude), 4);
      typeRegistry.Register(typeof(InputPitchYaw), 8);
      typeRegistry.Register(typeof(Photon.Deterministic.IntVector2), 8);
      typeRegistry.Register(typeof(Photon.Deterministic.IntVector3), 12);
      typeRegistry.Register(typeof(IsoFacing), 1);
      typeRegistry.Register(typeof(Physics2D.Joint), 88);
      typeRegistry.Register(typeof(Physics3D.Joint3D), 144);
      typeRegistry.Register(typeof(LayerMask), 4);
      typeRegistry.Register(typeof(MapEntityId), 4);
      typeRegistry.Register(typeof(MapEntityLink), 4);
      typeRegistry.Register(typeof(MarkKind), 1);
      typeRegistry.Register(typeof(NavMeshAvoidanceAgent), 40);
      typeRegistry.Register(typeof(NavMeshAvoidanceObstacle), 32);
      typeRegistry.Register(typeof(NavMeshPathfinder), 152);
      typeRegistry.Register(typeof(NavMeshRegionMask), 64);
      typeRegistry.Register(typeof(NavMeshSteeringAgent), 40);
      typeRegistry.Register(typeof(Photon.Deterministic.NullableFP), 16);
      typeRegistry.Register(typeof(Photon.Deterministic.NullableFPVector2), 24);
      typeRegistry.Register(typeof(Photon.Deterministic.NullableFPVector3), 32);
      typeRegistry.Register(typeof(Photon.Deterministic.NullableNonNegativeFP), 8);
      typeRegistry.Register(typeof(NymoraClass), 1);
      typeRegistry.Register(typeof(Obstacle), 40);
      typeRegistry.Register(typeof(ObstacleKind), 1);
      typeRegistry.Register(typeof(ObstacleSingleton), 800);
      typeRegistry.Register(typeof(ObstacleTile), 8);
      typeRegistry.Register(typeof(PhysicsBody2D), 120);
      typeRegistry.Register(typeof(PhysicsBody3D), 184);
      typeRegistry.Register(typeof(PhysicsCallbacks2D), 20);
      typeRegistry.Register(typeof(PhysicsCallbacks3D), 20);
      typeRegistry.Register(typeof(PhysicsCollider2D), 88);
      typeRegistry.Register(typeof(PhysicsCollider3D), 120);
      typeRegistry.Register(typeof(PhysicsEngineState), 16);
      typeRegistry.Register(typeof(PhysicsJoints2D), 8);
      typeRegistry.Register(typeof(PhysicsJoints3D), 8);
      typeRegistry.Register(typeof(PhysicsQueryRef), 8);
      typeRegistry.Register(typeof(PhysicsSceneSettings), 296);
      typeRegistry.Register(typeof(PlayerRef), 4);
      typeRegistry.Register(typeof(Ptr), 4);
      typeRegistry.Register(typeof(QBoolean), 4);
      typeRegistry.Register(typeof(Quantum.Ptr), 4);
      typeRegistry.Register(typeof(QueryOptions), 2);
      typeRegistry.Register(typeof(Photon.Deterministic.RNGSession), 16);
      typeRegistry.Register(typeof(Shape2D), 72);
      typeRegistry.Register(typeof(Shape3D), 104);
      typeRegistry.Register(typeof(SpellEffectKind), 1);
      typeRegistry.Register(typeof(SpellId), 1);
      typeRegistry.Register(typeof(Physics2D.SpringJoint), 64);
      typeRegistry.Register(typeof(Physics3D.SpringJoint3D), 80);
      typeRegistry.Register(typeof(Status), 16);
      typeRegistry.Register(typeof(StatusKind), 1);
      typeRegistry.Register(typeof(TargetingFilter), 1);
      typeRegistry.Register(typeof(TargetingShape), 1);
      typeRegistry.Register(typeof(TerrainKind), 1);
      typeRegistry.Register(typeof(Tile), 24);
      typeRegistry.Register(typeof(Transform2D), 32);
      typeRegistry.Register(typeof(Transform2DVertical), 16);
      typeRegistry.Register(typeof(Transform3D), 64);
      typeRegistry.Register(typeof(TrapKind), 1);
      typeRegistry.Register(typeof(View), 8);
      typeRegistry.Register(typeof(_globals_), 640);
    }

    /// <summary>
    /// It is necessary to call this method sometimes to ensure AOT compilation of methods
    /// used in FramePrinter APIs and also unmanaged structs used as type parameters which
    /// in some platforms are ignored by the static linker.
    /// </summary>
#if QUANTUM_PRESERVE
    [UnityEngine.Scripting.Preserve]
#endif
    public static void EnsureNotStrippedGen() {
      FramePrinter.EnsureNotStripped();
      FramePrinter.EnsurePrimitiveNotStripped<CallbackFlags>();
      FramePrinter.EnsurePrimitiveNotStripped<CombatPhase>();
      FramePrinter.EnsurePrimitiveNotStripped<DecoyKind>();
      FramePrinter.EnsurePrimitiveNotStripped<InputButtons>();
      FramePrinter.EnsurePrimitiveNotStripped<IsoFacing>();
      FramePrinter.EnsurePrimitiveNotStripped<MarkKind>();
      FramePrinter.EnsurePrimitiveNotStripped<NymoraClass>();
      FramePrinter.EnsurePrimitiveNotStripped<ObstacleKind>();
      FramePrinter.EnsurePrimitiveNotStripped<QueryOptions>();
      FramePrinter.EnsurePrimitiveNotStripped<SpellEffectKind>();
      FramePrinter.EnsurePrimitiveNotStripped<SpellId>();
      FramePrinter.EnsurePrimitiveNotStripped<StatusKind>();
      FramePrinter.EnsurePrimitiveNotStripped<TargetingFilter>();
      FramePrinter.EnsurePrimitiveNotStripped<TargetingShape>();
      FramePrinter.EnsurePrimitiveNotStripped<TerrainKind>();
      FramePrinter.EnsurePrimitiveNotStripped<TrapKind>();
    }
  }
}
