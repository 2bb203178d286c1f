/*
 * Builds the board once: OnInit creates the GridSingleton entity, reads it back by pointer, sets
 * it to 10 by 10 and marks each tile walkable; Update does nothing.
 */
namespace Quantum {
  /// <summary>
  /// Creates the 10 x 10 board: every tile walkable and empty.
  /// </summary>
  public unsafe class GridSystem : SystemMainThread {
    public const int Width = 10;
    public const int Height = 10;

    public override void OnInit(Frame f) {
      f.Set(f.Create(), new GridSingleton());
      var grid = f.Unsafe.GetPointerSingleton<GridSingleton>();
      grid->Width = Width;
      grid->Height = Height;
      for (var i = 0; i < grid->Tiles.Length; ++i) {
        grid->Tiles.GetPointer(i)->Walkable = 1;
      }
    }

    public override void Update(Frame f) { }
  }
}
