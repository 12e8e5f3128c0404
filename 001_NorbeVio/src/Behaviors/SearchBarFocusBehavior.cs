/*
 * Puts focus on a ListSearchBarBase after it becomes visible or its LazyLoadContentView host
 * becomes active. The SetFocus call waits for the next LayoutChanged of the containing layout. A
 * pending flag records each request and is cleared when focus is set, so one request gives one
 * focus. Parent changes move the layout subscription; when the direct parent is a
 * LazyLoadContentView, the layout above it is watched instead, and the host's activation also
 * raises a request.
 */
using NorbeVio.Behaviors.Base;
using NorbeVio.Controls;
using NorbeVio.Controls.Form;
using System.ComponentModel;
using Xamarin.Forms;

namespace NorbeVio.Behaviors
{
    public class SearchBarFocusBehavior : BindableBehavior<ListSearchBarBase>
    {
        private Xamarin.Forms.Layout _parent;
        private LazyLoadContentView _lazyLoadParent;
        /// <summary>
        /// Set by visibility or activation, consumed by the next layout pass of the watched parent.
        /// </summary>
        private bool _pendingSearchFocus;

        protected override void OnAttachedTo(ListSearchBarBase view)
        {
            base.OnAttachedTo(view);
            view.PropertyChanged += View_PropertyChanged;
        }

        private void View_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(ListSearchBarBase.IsVisible) && AssociatedObject.IsVisible)
            {
                _pendingSearchFocus = true;
            }

            if (e.PropertyName == nameof(ListSearchBarBase.Parent))
            {
                if (_parent != null)
                {
                    _parent.LayoutChanged -= _parent_LayoutChanged;
                }

                // Only a Layout parent gets a LayoutChanged subscription; other parent types leave
                // the bar unwatched.
                if (AssociatedObject.Parent is Xamarin.Forms.Layout control)
                {
                    _parent = control;

                    if (control is LazyLoadContentView lazyLoadContentView)
                    {
                        _lazyLoadParent = lazyLoadContentView;

                        if (_lazyLoadParent.Parent is Xamarin.Forms.Layout lazyLayoutParent)
                        {
                            _parent = lazyLayoutParent;
                        }
                    
                        // A host that is already active when the bar is reparented requests focus
                        // at once instead of waiting for IsActiveChanged.
                        if (lazyLoadContentView.IsActive)
                        {
                            _pendingSearchFocus = true;
                        }

                        _lazyLoadParent.IsActiveChanged += _lazyLoadParent_IsActiveChanged;
                    }

                    _parent.LayoutChanged += _parent_LayoutChanged;
                }
            }
        }

        private void _lazyLoadParent_IsActiveChanged(bool isActive)
        {
            if (isActive)
            {
                _pendingSearchFocus = true;
            }
        }

        private void _parent_LayoutChanged(object sender, System.EventArgs e)
        {
            if (_pendingSearchFocus)
            {
                _pendingSearchFocus = false;
                AssociatedObject.SetFocus();
            }
        }

        protected override void OnDetachingFrom(ListSearchBarBase view)
        {
            view.PropertyChanged -= View_PropertyChanged;

            if (_parent != null)
            {
                _parent.LayoutChanged -= _parent_LayoutChanged;
            }

            if (_lazyLoadParent != null)
            {
                _lazyLoadParent.IsActiveChanged -= _lazyLoadParent_IsActiveChanged;
            }

            base.OnDetachingFrom(view);
        }
    }
}
