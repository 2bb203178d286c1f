namespace Quantum {
  using System;
  using System.Collections.Generic;

  /// <summary>
  /// Board queries: tile (x, y) has index y * Width + x in the grid, fog and obstacle tiles.
  /// </summary>
  public static unsafe class GridHelpers {
    /// <summary>The four steps, with the facing that each one gives.</summary>
    public static readonly (int X, int Y, IsoFacing Facing)[] Steps = {
      (1, 0, IsoFacing.SE), (-1, 0, IsoFacing.NW), (0, 1, IsoFacing.SW), (0, -1, IsoFacing.NE),
    };

    public static bool InBounds(GridSingleton* grid, int x, int y) {
      return x >= 0 && y >= 0 && x < grid->Width && y < grid->Height;
    }

    public static int Index(GridSingleton* grid, int x, int y) {
      return y * grid->Width + x;
    }

    public static int Distance(int x0, int y0, int x1, int y1) {
      return Math.Abs(x0 - x1) + Math.Abs(y0 - y1);
    }

    public static EntityRef GetOccupant(Frame f, int x, int y) {
      var grid = f.Unsafe.GetPointerSingleton<GridSingleton>();
      return InBounds(grid, x, y) ? grid->Tiles[Index(grid, x, y)].Occupant : EntityRef.None;
    }

    public static bool HasObstacle(Frame f, int index) {
      return f.Exists(f.Unsafe.GetPointerSingleton<ObstacleSingleton>()->Tiles[index].Obstacle);
    }

    /// <summary>In bounds, walkable, with no occupant and no obstacle.</summary>
    public static bool IsFree(Frame f, int x, int y) {
      var grid = f.Unsafe.GetPointerSingleton<GridSingleton>();
      if (!InBounds(grid, x, y)) {
        return false;
      }
      var tile = grid->Tiles.GetPointer(Index(grid, x, y));
      return tile->Walkable != 0 && tile->Occupant == EntityRef.None && !HasObstacle(f, Index(grid, x, y));
    }

    /// <summary>The shortest 4-neighbour path length over free tiles from (x, y) to each tile; -1 where none.</summary>
    public static int[] PathLengths(Frame f, int x, int y) {
      var grid = f.Unsafe.GetPointerSingleton<GridSingleton>();
      var lengths = new int[grid->Tiles.Length];
      Array.Fill(lengths, -1);
      lengths[Index(grid, x, y)] = 0;
      var open = new Queue<(int X, int Y)>();
      open.Enqueue((x, y));
      while (open.Count > 0) {
        var (cx, cy) = open.Dequeue();
        foreach (var step in Steps) {
          int nx = cx + step.X, ny = cy + step.Y;
          if (IsFree(f, nx, ny) && lengths[Index(grid, nx, ny)] < 0) {
            lengths[Index(grid, nx, ny)] = lengths[Index(grid, cx, cy)] + 1;
            open.Enqueue((nx, ny));
          }
        }
      }
      return lengths;
    }
  }
}
