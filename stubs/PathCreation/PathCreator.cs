// Stand-in for the PathCreation package, not the package itself: a path holds its points (world space,
// moved by Position) and the follower travels a polyline through them.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace PathCreation
{
    [Serializable]
    public class BezierPath
    {
        [SerializeField]
        private List<Vector3> points = new List<Vector3>();
        [SerializeField]
        private bool isClosed;
        [SerializeField]
        private PathSpace space;
        [SerializeField]
        private Vector3 position;

        public BezierPath() { }

        public BezierPath(IEnumerable<Vector3> points, bool isClosed = false, PathSpace space = PathSpace.xyz)
        {
            this.points = new List<Vector3>(points);
            this.isClosed = isClosed;
            this.space = space;
        }

        /// <summary>An offset added to every point.</summary>
        public Vector3 Position { get => position; set => position = value; }

        public int NumPoints => points.Count;

        public Vector3 GetPoint(int i) => points[i] + position;

        /// <summary>
        /// Points are joined by straight lines here, and a closed path only repeats its first
        /// point; the package's BezierPath instead curves between its anchors using control points.
        /// </summary>
        internal List<Vector3> Polyline()
        {
            List<Vector3> result = points.ConvertAll(p => p + position);
            if (isClosed && result.Count > 0) result.Add(result[0]);
            return result;
        }
    }

    public class PathCreator : MonoBehaviour
    {
        public BezierPath bezierPath;
    }
}

namespace PathCreation.Examples
{
    /// <summary>Moves speed × deltaTime along the path each frame and faces along it.</summary>
    public class PathFollower : MonoBehaviour
    {
        public PathCreator pathCreator;
        public EndOfPathInstruction endOfPathInstruction;
        public float speed = 5;

        private float distanceTravelled;

        void Update()
        {
            if (pathCreator == null || pathCreator.bezierPath == null) return;
            distanceTravelled += speed * Time.deltaTime;
            Place();
        }

        public void GotoStart()
        {
            distanceTravelled = 0;
            if (pathCreator != null && pathCreator.bezierPath != null) Place();
        }

        /// <summary>Distance travelled over the path's length, from 0 to 1.</summary>
        public float GetCurrentProgress()
        {
            float length = Length(pathCreator.bezierPath.Polyline());
            return length > 0 ? Mathf.Clamp01(distanceTravelled / length) : 0;
        }

        private static float Length(List<Vector3> points)
        {
            float length = 0;
            for (int i = 1; i < points.Count; i++) length += Vector3.Distance(points[i - 1], points[i]);
            return length;
        }

        private void Place()
        {
            List<Vector3> points = pathCreator.bezierPath.Polyline();
            float length = Length(points);
            if (points.Count < 2 || length <= 0) return;
            float d = distanceTravelled;
            bool backwards = false;
            switch (endOfPathInstruction)
            {
                case EndOfPathInstruction.Loop:
                    d = ((d % length) + length) % length;
                    break;
                case EndOfPathInstruction.Reverse:
                    d = ((d % (2 * length)) + 2 * length) % (2 * length);
                    backwards = d > length;
                    if (backwards) d = 2 * length - d;
                    break;
                default:
                    d = Mathf.Clamp(d, 0, length);
                    break;
            }
            for (int i = 1; i < points.Count; i++)
            {
                float segment = Vector3.Distance(points[i - 1], points[i]);
                if (d <= segment || i == points.Count - 1)
                {
                    Vector3 direction = points[i] - points[i - 1];
                    transform.position = points[i - 1] + direction * (segment > 0 ? Mathf.Clamp01(d / segment) : 0);
                    transform.rotation = Quaternion.LookRotation(backwards ? -direction : direction);
                    return;
                }
                d -= segment;
            }
        }
    }
}
