// Stand-in for the Windows Runtime's XAML framework (no rendering): visual states. Going to a state
// applies its storyboard's final values (and undoes the previous state's) and raises the group's
// CurrentStateChanging.
using System;
using System.Collections.Generic;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Markup;
using Windows.UI.Xaml.Media.Animation;

namespace Windows.UI.Xaml
{
    public sealed class VisualStateChangedEventArgs
    {
        public VisualStateChangedEventArgs()
        {
        }

        public VisualState NewState { get; set; }
    }

    [ContentProperty(Name = "Storyboard")]
    public sealed class VisualState : DependencyObject
    {
        public string Name { get; set; }

        public Storyboard Storyboard { get; set; }
    }

    [ContentProperty(Name = "States")]
    public sealed class VisualStateGroup : DependencyObject
    {
        private readonly List<VisualState> _states = new List<VisualState>();

        public IList<VisualState> States
        {
            get { return _states; }
        }

        public VisualState CurrentState { get; private set; }

        public event EventHandler<VisualStateChangedEventArgs> CurrentStateChanging;

        internal void GoTo(VisualState state)
        {
            VisualStateChangedEventArgs args = new VisualStateChangedEventArgs { NewState = state };
            if (CurrentStateChanging != null)
            {
                CurrentStateChanging(this, args);
            }
            if (CurrentState != null && CurrentState.Storyboard != null)
            {
                CurrentState.Storyboard.Stop();
            }
            CurrentState = state;
            if (state.Storyboard != null)
            {
                state.Storyboard.Begin();
            }
        }
    }

    public class VisualStateManager : DependencyObject
    {
        public static readonly DependencyProperty VisualStateGroupsProperty =
            DependencyProperty.RegisterAttached("VisualStateGroups", typeof(IList<VisualStateGroup>), typeof(VisualStateManager), null);

        public static IList<VisualStateGroup> GetVisualStateGroups(FrameworkElement obj)
        {
            IList<VisualStateGroup> groups = (IList<VisualStateGroup>)obj.GetValue(VisualStateGroupsProperty);
            if (groups == null)
            {
                groups = new List<VisualStateGroup>();
                obj.SetValue(VisualStateGroupsProperty, groups);
            }
            return groups;
        }

        /// <summary>
        /// Goes to the named state of the groups set on the control's root element (a user
        /// control's content, or else the control itself). False when there is no such state.
        /// </summary>
        public static bool GoToState(Control control, string stateName, bool useTransitions)
        {
            FrameworkElement root = control;
            UserControl userControl = control as UserControl;
            if (userControl != null)
            {
                root = userControl.Content as FrameworkElement;
            }
            if (root == null)
            {
                return false;
            }
            IList<VisualStateGroup> groups = (IList<VisualStateGroup>)root.GetValue(VisualStateGroupsProperty);
            if (groups == null)
            {
                return false;
            }
            foreach (VisualStateGroup group in groups)
            {
                foreach (VisualState state in group.States)
                {
                    if (state.Name == stateName)
                    {
                        if (group.CurrentState != state)
                        {
                            group.GoTo(state);
                        }
                        return true;
                    }
                }
            }
            return false;
        }
    }
}
