/*
 * Runs an endless generation loop for a Connect Four AI. On startup it resumes from the
 * highest-numbered file in the Generations folder, or creates a first handler and saves it. It
 * then keeps replacing the handler with the one BuildNextGeneration returns and saves each result.
 * PrintBoard draws a board as text.
 */
using AiBase;
using GameBase;
using System.IO;
using System.Linq;
using System;

namespace AIProject
{
    class Program
    {
        static void Main(string[] args)
        {
            const int networkNodeCount = 4;

            var generationsPath = Path.Combine(Directory.GetCurrentDirectory(), "Generations");
            // Directory.GetFiles throws if the Generations folder does not exist.
            var generations = Directory.GetFiles(generationsPath);
            AiGenerationHandler gen;

            // Files are sorted by their names as integers, so 2 comes before 10; a non-numeric
            // name makes int.Parse throw.
            if (generations.Any())
                gen = new AiGenerationHandler(100, generations.Length,
                    generations.OrderBy(x => int.Parse(Path.GetFileNameWithoutExtension(x))).ToList()[generations.Length - 1], networkNodeCount);
            else
            {
                gen = new AiGenerationHandler(100, 1, networkNodeCount);
                gen.SaveGeneration(1);
            }

            // The loop has no exit.
            while (true)
            {
                gen = gen.BuildNextGeneration();
                gen.SaveGeneration(1);
            }
        }

        public static void PrintBoard(ConnectFourBoard board)
        {
            Console.Clear();

            // Row 5 prints first and column 6 leftmost; First throws if a cell is missing.
            for (int row = 5; row >= 0; row--)
            {
                for (int column = 6; column >= 0; column--)
                {
                    switch (board.Nodes.First(node => node.Value.X == column && node.Value.Y == row).Value.Player)
                    {
                        case Player.None:
                            Console.Write("+ ");
                            break;
                        case Player.Computer:
                            Console.Write("X ");
                            break;
                        case Player.Player:
                            Console.Write("O ");
                            break;
                    }
                }

                Console.WriteLine();
            }
        }
    }
}
