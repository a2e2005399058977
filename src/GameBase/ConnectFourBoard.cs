/*
 * Models a 7-wide, 6-high Connect Four grid keyed by (column, row), with discs stacking up from
 * row 0.
 */
using System.Collections.Generic;
using System.Linq;

namespace GameBase
{
    public enum Player
    {
        None,
        Computer,
        Player
    }

    public record Cell(int X, int Y)
    {
        public Player Player;
    }

    public class ConnectFourBoard
    {
        public Dictionary<(int, int), Cell> Nodes = Enumerable.Range(0, 42)
            .Select(index => new Cell(index % 7, index / 7)).ToDictionary(cell => (cell.X, cell.Y));

        // True when the player then has four in a row.
        public bool Drop(int column, Player player)
        {
            // The row is the column's count of occupied cells; a full column has no row 6 key, so
            // the lookup throws.
            Nodes[(column, Nodes.Values.Count(cell => cell.X == column && cell.Player != Player.None))].Player = player;
            // Scans every cell in four directions; off-board keys give null, which never matches.
            return Nodes.Values.Any(start => new[] { (1, 0), (0, 1), (1, 1), (1, -1) }.Any(direction => Enumerable.Range(0, 4)
                .All(step => Nodes.GetValueOrDefault((start.X + step * direction.Item1, start.Y + step * direction.Item2))?.Player == player)));
        }
    }
}
