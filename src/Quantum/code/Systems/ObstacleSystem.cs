namespace Quantum {
  /// <summary>
  /// Obstacle entities stand in ObstacleSingleton.Tiles; one at 0 HP, or whose turn has come, is
  /// destroyed and its tile cleared.
  /// </summary>
  public unsafe class ObstacleSystem : SystemMainThread {
    public override void OnInit(Frame f) {
      f.Set(f.Create(), new ObstacleSingleton());
    }

    public override void Update(Frame f) {
      var state = f.Unsafe.GetPointerSingleton<CombatState>();
      var grid = f.Unsafe.GetPointerSingleton<GridSingleton>();
      var obstacles = f.Unsafe.GetPointerSingleton<ObstacleSingleton>();
      foreach (var pair in f.Unsafe.GetComponentBlockIterator<Obstacle>()) {
        var o = pair.Component;
        if (o->HP <= 0 || (o->ExpiresOnTurn > 0 && state->TurnNumber >= o->ExpiresOnTurn)) {
          obstacles->Tiles[GridHelpers.Index(grid, o->GridX, o->GridY)].Obstacle = EntityRef.None;
          f.Destroy(pair.Entity);
        }
      }
    }
  }
}
