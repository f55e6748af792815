// Stand-in for the Windows Runtime's XAML framework (no rendering): storyboards. Begin applies each
// animation's final value to its target at once and then raises Completed; Stop takes the values
// back off.
using System;
using System.Collections.Generic;
using System.Threading;
using Windows.UI.Xaml.Markup;

namespace Windows.UI.Xaml.Media.Animation
{
    /// <summary>
    /// Storyboard.Begin reads each child's FinalValue, finds the target by name in the child's or
    /// its own NameScope, sets that value as an animated value, and remembers the pair so Stop can
    /// clear it.
    /// </summary>
    public class Timeline : DependencyObject
    {
        public event EventHandler<object> Completed;

        /// <summary>
        /// The value the animation ends on; null when it sets none.
        /// </summary>
        internal virtual object FinalValue
        {
            get { return null; }
        }

        internal void RaiseCompleted()
        {
            if (Completed != null)
            {
                Completed(this, null);
            }
        }
    }

    [ContentProperty(Name = "Children")]
    public sealed class Storyboard : Timeline
    {
        public static readonly DependencyProperty TargetNameProperty =
            DependencyProperty.RegisterAttached("TargetName", typeof(string), typeof(Storyboard), null);
        public static readonly DependencyProperty TargetPropertyProperty =
            DependencyProperty.RegisterAttached("TargetProperty", typeof(string), typeof(Storyboard), null);

        private readonly List<Timeline> _children = new List<Timeline>();
        private readonly List<KeyValuePair<DependencyObject, DependencyProperty>> _applied = new List<KeyValuePair<DependencyObject, DependencyProperty>>();

        public IList<Timeline> Children
        {
            get { return _children; }
        }

        public static string GetTargetName(Timeline element)
        {
            return (string)element.GetValue(TargetNameProperty);
        }

        public static string GetTargetProperty(Timeline element)
        {
            return (string)element.GetValue(TargetPropertyProperty);
        }

        /// <summary>
        /// Applies the final values, then raises Completed (on the UI thread's queue when there
        /// is one).
        /// </summary>
        public void Begin()
        {
            foreach (Timeline child in _children)
            {
                object value = child.FinalValue;
                if (value == null)
                {
                    continue;
                }
                string name = GetTargetName(child) ?? GetTargetName(this);
                string path = GetTargetProperty(child) ?? GetTargetProperty(this);
                DependencyObject target = FindTarget(child, name);
                DependencyProperty property = DependencyProperty.Find(target.GetType(), path);
                if (property == null)
                {
                    throw new InvalidOperationException("Storyboard: " + target.GetType().Name + " has no property '" + path + "'.");
                }
                target.SetAnimatedValue(property, XamlLoader.ConvertValue(value, property.PropertyType));
                _applied.Add(new KeyValuePair<DependencyObject, DependencyProperty>(target, property));
            }
            SynchronizationContext context = SynchronizationContext.Current;
            if (context != null)
            {
                context.Post(state => RaiseCompleted(), null);
            }
            else
            {
                RaiseCompleted();
            }
        }

        public void Stop()
        {
            foreach (KeyValuePair<DependencyObject, DependencyProperty> applied in _applied)
            {
                applied.Key.ClearAnimatedValue(applied.Value);
            }
            _applied.Clear();
        }

        private DependencyObject FindTarget(Timeline child, string name)
        {
            foreach (Dictionary<string, object> scope in new[] { child.NameScope, NameScope })
            {
                object target;
                if (scope != null && name != null && scope.TryGetValue(name, out target))
                {
                    return (DependencyObject)target;
                }
            }
            throw new InvalidOperationException("Storyboard target '" + name + "' was not found.");
        }
    }

    public sealed class DoubleAnimation : Timeline
    {
        public double? From { get; set; }

        public double? To { get; set; }

        /// <summary>
        /// A DoubleAnimation without To sets nothing in this stub, whereas Windows animates it
        /// toward the property's base value; From is ignored here.
        /// </summary>
        internal override object FinalValue
        {
            get { return To; }
        }
    }

    public abstract class ObjectKeyFrame : DependencyObject
    {
        public object Value { get; set; }
    }

    public sealed class DiscreteObjectKeyFrame : ObjectKeyFrame
    {
    }

    [ContentProperty(Name = "KeyFrames")]
    public sealed class ObjectAnimationUsingKeyFrames : Timeline
    {
        private readonly List<ObjectKeyFrame> _keyFrames = new List<ObjectKeyFrame>();

        public IList<ObjectKeyFrame> KeyFrames
        {
            get { return _keyFrames; }
        }

        internal override object FinalValue
        {
            // In this stub the last frame in list order wins, as it has no KeyTime; Windows ends
            // on the frame with the latest KeyTime.
            get { return _keyFrames.Count == 0 ? null : _keyFrames[_keyFrames.Count - 1].Value; }
        }
    }
}
