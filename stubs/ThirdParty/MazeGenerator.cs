// Stand-in for the maze generator asset (UmbraEvolution.UmbraMazeMagician): not the asset. GenerateNewMaze carves a grid maze
// by recursive backtracking under a child "Maze" of the generator (walls: "Wall" objects with a BoxCollider), then puts
// fixedCount copies of each detail's prefab in the maze's cells, each named "Detail(<prefab name>)".
using System;
using System.Collections.Generic;
using UnityEngine;

namespace UmbraEvolution.UmbraMazeMagician
{
    public class MazeGenerator : MonoBehaviour
    {
        [Serializable]
        public class MazeDetail
        {
            public GameObject prefab;
            public int fixedCount;
        }

        public int columns = 15;
        public int rows = 15;
        public float cellSize = 6f;
        public float wallHeight = 4f;
        public MazeDetail[] otherDetails = new MazeDetail[0];

        public void GenerateNewMaze()
        {
            Transform oldMaze = transform.Find("Maze");
            if (oldMaze != null)
            {
                DestroyImmediate(oldMaze.gameObject);
            }
            GameObject maze = new GameObject("Maze");
            maze.transform.parent = transform;
            maze.transform.localPosition = Vector3.zero;

            bool[,] eastWalls;
            bool[,] northWalls;
            carve(out eastWalls, out northWalls);
            buildWalls(maze.transform, eastWalls, northWalls);
            placeDetails(maze.transform);
        }

        private void carve(out bool[,] eastWalls, out bool[,] northWalls)
        {
            eastWalls = new bool[columns, rows];
            northWalls = new bool[columns, rows];
            bool[,] visited = new bool[columns, rows];
            for (int x = 0; x < columns; x++)
            {
                for (int z = 0; z < rows; z++)
                {
                    eastWalls[x, z] = true;
                    northWalls[x, z] = true;
                }
            }

            Stack<(int x, int y)> path = new Stack<(int x, int y)>();
            visited[0, 0] = true;
            path.Push((0, 0));
            List<(int x, int y)> next = new List<(int x, int y)>();
            while (path.Count > 0)
            {
                (int x, int y) cell = path.Peek();
                next.Clear();
                if (cell.x + 1 < columns && !visited[cell.x + 1, cell.y]) { next.Add((cell.x + 1, cell.y)); }
                if (cell.x > 0 && !visited[cell.x - 1, cell.y]) { next.Add((cell.x - 1, cell.y)); }
                if (cell.y + 1 < rows && !visited[cell.x, cell.y + 1]) { next.Add((cell.x, cell.y + 1)); }
                if (cell.y > 0 && !visited[cell.x, cell.y - 1]) { next.Add((cell.x, cell.y - 1)); }
                if (next.Count == 0)
                {
                    path.Pop();
                    continue;
                }
                (int x, int y) chosen = next[UnityEngine.Random.Range(0, next.Count)];
                if (chosen.x != cell.x)
                {
                    eastWalls[Math.Min(chosen.x, cell.x), cell.y] = false;
                }
                else
                {
                    northWalls[cell.x, Math.Min(chosen.y, cell.y)] = false;
                }
                visited[chosen.x, chosen.y] = true;
                path.Push(chosen);
            }
        }

        private void buildWalls(Transform maze, bool[,] eastWalls, bool[,] northWalls)
        {
            float half = cellSize / 2f;
            for (int x = 0; x < columns; x++)
            {
                for (int z = 0; z < rows; z++)
                {
                    Vector3 centre = cellCentre(x, z);
                    if (x == 0) { addWall(maze, centre + new Vector3(-half, 0f, 0f), true); }
                    if (z == 0) { addWall(maze, centre + new Vector3(0f, 0f, -half), false); }
                    if (eastWalls[x, z]) { addWall(maze, centre + new Vector3(half, 0f, 0f), true); }
                    if (northWalls[x, z]) { addWall(maze, centre + new Vector3(0f, 0f, half), false); }
                }
            }
        }

        private void addWall(Transform maze, Vector3 groundPosition, bool alongZ)
        {
            GameObject wall = new GameObject("Wall", typeof(BoxCollider));
            wall.transform.parent = maze;
            wall.transform.position = groundPosition + new Vector3(0f, wallHeight / 2f, 0f);
            wall.transform.localScale = alongZ ? new Vector3(0.2f, wallHeight, cellSize) : new Vector3(cellSize, wallHeight, 0.2f);
        }

        private void placeDetails(Transform maze)
        {
            List<(int x, int y)> cells = new List<(int x, int y)>();
            for (int x = 0; x < columns; x++)
            {
                for (int z = 0; z < rows; z++)
                {
                    cells.Add((x, z));
                }
            }
            for (int i = cells.Count - 1; i > 0; i--)
            {
                int j = UnityEngine.Random.Range(0, i + 1);
                (int x, int y) swap = cells[i];
                cells[i] = cells[j];
                cells[j] = swap;
            }

            int placed = 0;
            foreach (MazeDetail detail in otherDetails)
            {
                if (detail == null || detail.prefab == null) { continue; }
                for (int k = 0; k < detail.fixedCount; k++)
                {
                    (int x, int y) cell = cells[placed % cells.Count];
                    float shift = (placed / cells.Count) * 0.5f;
                    GameObject copy = Instantiate(detail.prefab, cellCentre(cell.x, cell.y) + new Vector3(shift, 0f, shift), Quaternion.identity, maze);
                    copy.name = "Detail(" + detail.prefab.name + ")";
                    copy.SetActive(true);
                    placed++;
                }
            }
        }

        private Vector3 cellCentre(int x, int z)
        {
            return transform.position + new Vector3((x + 0.5f) * cellSize, 0f, (z + 0.5f) * cellSize);
        }
    }
}
