// Stand-in for the engine's tweens (Punk.Tweens and its Misc and Motion parts): values changed over
// time, stepped once a frame by the world or entity that holds them.
using System;
using System.Collections.Generic;
using System.Reflection;
using SFML.Window;

namespace Punk.Tweens
{
    /// <summary>
    /// A OneShot tween leaves its list when it finishes; the game uses no other type.
    /// </summary>
    public enum TweenType { OneShot }

    public abstract class Tween
    {
        private readonly Action complete;
        private float duration;
        private Func<float, float> ease;
        private double elapsed;

        protected Tween(Action complete, TweenType type)
        {
            this.complete = complete;
        }

        protected void Start(float duration, Func<float, float> ease)
        {
            this.duration = duration;
            this.ease = ease;
        }

        /// <summary>
        /// Advances by one frame; true when the time is up, after the end values are set.
        /// </summary>
        internal bool Step()
        {
            elapsed += 1 / FP.Framerate;
            bool finished = Finished;
            float t = (float)Math.Min(elapsed / duration, 1);
            Update(finished ? 1 : ease == null ? t : ease(t));
            return finished;
        }

        internal void Finish(List<Tween> list)
        {
            list.Remove(this);
            complete?.Invoke();
        }

        internal bool Finished
        {
            get { return elapsed >= duration - 1e-6; }
        }

        protected abstract void Update(float t);
    }

    /// <summary>
    /// What holds tweens: the world and every entity.
    /// </summary>
    public class Tweener
    {
        private readonly List<Tween> tweens = new List<Tween>();

        public void AddTween(Tween tween)
        {
            tweens.Add(tween);
        }

        public void ClearTweens()
        {
            tweens.Clear();
        }

        internal void UpdateTweens()
        {
            foreach (Tween tween in tweens.ToArray())
                if (tween.Step())
                    tween.Finish(tweens);
        }
    }
}

namespace Punk.Tweens.Misc
{
    /// <summary>
    /// Tweens the float properties named by an object's properties; int values count as float.
    /// </summary>
    public class MultiVarTween : Tween
    {
        private readonly List<Tuple<object, PropertyInfo, float, float>> vars = new List<Tuple<object, PropertyInfo, float, float>>();

        public MultiVarTween(Action complete = null, TweenType type = TweenType.OneShot) : base(complete, type)
        {
        }

        public void Tween(object target, object values, float duration, Func<float, float> ease = null)
        {
            foreach (PropertyInfo value in values.GetType().GetProperties())
                Var(target, value.Name, Convert.ToSingle(value.GetValue(values)));
            Start(duration, ease);
        }

        protected void Var(object target, string property, float to)
        {
            PropertyInfo info = target.GetType().GetProperty(property);
            vars.Add(Tuple.Create(target, info, Convert.ToSingle(info.GetValue(target)), to));
        }

        protected override void Update(float t)
        {
            foreach (var v in vars)
                v.Item2.SetValue(v.Item1, v.Item3 + (v.Item4 - v.Item3) * t);
        }
    }

    public class VarTween : MultiVarTween
    {
        public VarTween(Action complete = null, TweenType type = TweenType.OneShot) : base(complete, type)
        {
        }

        public void Tween(object target, string property, float to, float duration, Func<float, float> ease = null)
        {
            Var(target, property, to);
            Start(duration, ease);
        }
    }

    /// <summary>
    /// Calls its completion when its time is up.
    /// </summary>
    public class Alarm : Tween
    {
        public Alarm(float duration, Action complete, TweenType type = TweenType.OneShot) : base(complete, type)
        {
            Start(duration, null);
        }

        protected override void Update(float t)
        {
        }
    }
}

namespace Punk.Tweens.Motion
{
    /// <summary>
    /// Moves an entity along the quadratic curve that passes through its three points.
    /// </summary>
    public class QuadPath : Tween
    {
        private readonly List<Vector2f> points = new List<Vector2f>();

        public Entity Object;

        public QuadPath(Action complete = null, TweenType type = TweenType.OneShot) : base(complete, type)
        {
        }

        public void AddPoint(float x, float y)
        {
            points.Add(new Vector2f(x, y));
        }

        public void SetMotion(float duration, Func<float, float> ease = null)
        {
            Start(duration, ease);
        }

        protected override void Update(float t)
        {
            Vector2f a = points[0], b = points[1], c = points[2];
            // The control point that puts the middle point on the curve at t = 0.5.
            float controlX = 2 * b.X - (a.X + c.X) / 2, controlY = 2 * b.Y - (a.Y + c.Y) / 2;
            float u = 1 - t;
            Object.X = u * u * a.X + 2 * u * t * controlX + t * t * c.X;
            Object.Y = u * u * a.Y + 2 * u * t * controlY + t * t * c.Y;
        }
    }
}
