/*
 * Evolves Connect Four players stored as flat weight arrays. Each generation plays every network
 * against every other, itself included, and keeps the tenth with the most wins as parents. The
 * rest of the generation is filled with mutated copies of those parents. Generations start at
 * random or from a text file of space-separated weights, and are saved back in that same format.
 */
using GameBase;
using System;
using System.IO;
using System.Linq;

namespace AiBase
{
    public class AiGenerationHandler
    {
        int generation;
        int nodeCount;
        double[][] networks;

        public AiGenerationHandler(int size, int generation, int nodeCount)
            : this(size, generation, [], nodeCount)
        {
        }

        public AiGenerationHandler(int size, int generation, string path, int nodeCount)
            : this(size, generation, File.ReadAllLines(path).Select(line => Array.ConvertAll(line.Split(' '), double.Parse)).ToArray(), nodeCount)
        {
        }

        // Parents first, then copies of them in turn, each weight redrawn at 1 in 10.
        AiGenerationHandler(int size, int generation, double[][] parents, int nodeCount)
        {
            this.generation = generation;
            this.nodeCount = nodeCount;
            // Each network has 49 * nodeCount weights; with no parents every weight is drawn from
            // [-1, 1). Children cycle through parents, so 3 parents give children from 0, 1, 2, 0,
            // and so on.
            networks = parents.Concat(Enumerable.Range(0, size - parents.Length).Select(index => Enumerable.Range(0, 49 * nodeCount)
                .Select(weight => parents.Any() && Random.Shared.Next(10) > 0 ? parents[index % parents.Length][weight] : Random.Shared.NextDouble() * 2 - 1)
                .ToArray())).ToArray();
        }

        // Returns the winner or null. Weights: 42 per hidden node, then nodeCount per column.
        double[] Play(double[] computer, double[] opponent)
        {
            var board = new ConnectFourBoard();
            for (var move = 0; move < 42; move++)
            {
                var (network, player) = move % 2 == 0 ? (computer, Player.Computer) : (opponent, Player.Player);
                // Each hidden node is tanh of the board as the mover sees it: own discs +1, the
                // opponent's -1, empty 0.
                var hidden = Enumerable.Range(0, nodeCount).Select(node => Math.Tanh(board.Nodes.Values
                    .Select((cell, index) => (cell.Player == Player.None ? 0 : cell.Player == player ? 1 : -1) * network[node * 42 + index]).Sum())).ToArray();
                // Only columns with an empty top cell are candidates; with nodeCount 10, column 3
                // and node 2 read weight 452.
                if (board.Drop(Enumerable.Range(0, 7).Where(column => board.Nodes[(column, 5)].Player == Player.None)
                    .MaxBy(column => hidden.Select((value, node) => value * network[(42 + column) * nodeCount + node]).Sum()), player))
                    return network;
            }

            return null;
        }

        public AiGenerationHandler BuildNextGeneration()
        {
            // Winners are the arrays themselves, so counting compares references; size 50 gives
            // 2500 games and 5 parents.
            var winners = networks.SelectMany(computer => networks.Select(opponent => Play(computer, opponent))).ToArray();
            return new AiGenerationHandler(networks.Length, generation + 1,
                networks.OrderByDescending(network => winners.Count(winner => winner == network)).Take(networks.Length / 10).ToArray(), nodeCount);
        }

        public void SaveGeneration(int count)
        {
            // After a rebuild the first networks are the ranked parents, so a small count saves
            // the best.
            File.WriteAllLines("Generations/" + generation, networks.Take(count).Select(network => string.Join(" ", network)));
        }
    }
}
