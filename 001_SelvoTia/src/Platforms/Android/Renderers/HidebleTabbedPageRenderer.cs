/*
 * Hides and shows the Android bottom tab bar of a MainPage by setting its layout height to zero or
 * back to a remembered height. OnElementChanged runs first, when the page attaches. It finds the
 * BottomNavigationView among the renderer's grandchildren, records its height and applies the
 * page's current IsHide value. OnElementPropertyChanged then handles later IsHide changes using
 * the view and height kept in the fields.
 */
using Android.Graphics.Drawables;
using Android.Views;
using Android.Widget;
using AndroidX.CoordinatorLayout.Widget;
using SelvoTia.Pages;
using Microsoft.Maui.Controls.Compatibility.Platform.Android.AppCompat;
using Microsoft.Maui.Controls.Platform;
using Microsoft.Maui.Graphics;
using System.ComponentModel;
using Android.Graphics;
using System.Runtime;
using Path = System.IO.Path;
using AndroidX.Core.Content;
using Google.Android.Material.BottomNavigation;
using Microsoft.Maui.Platform;
using Android.Content;

namespace SelvoTia.Platforms.Android.Renderers
{
    internal class HidebleTabbedPageRenderer : TabbedPageRenderer
    {
        /// <summary>
        /// Holds the last nonzero tab bar height found. It stays 0 if the bar was already collapsed
        /// when found, and then showing the bar restores a height of zero.
        /// </summary>
        int TabBarHeight;
        MainPage tabbedPage;
        BottomNavigationView bottomNavigation;

        public HidebleTabbedPageRenderer(global::Android.Content.Context context) : base(context)
        {

        }
        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);
            // The property name is matched as the literal "IsHide"; tabbedPage and bottomNavigation must
            // already be set by OnElementChanged.
            if (e.PropertyName == "IsHide")
            {
                if (tabbedPage.IsHide)
                {
                    bottomNavigation.LayoutParameters.Height = 0;
                }
                else
                {
                    bottomNavigation.LayoutParameters.Height = TabBarHeight;
                }
            }
        }
        protected override void OnElementChanged(ElementChangedEventArgs<Microsoft.Maui.Controls.TabbedPage> e)
        {
            base.OnElementChanged(e);
            // Only the first attachment, with no earlier element, runs the search. A later element
            // swap leaves the fields as the first attachment set them.
            if (e.OldElement == null && e.NewElement != null)
            {
                tabbedPage = e.NewElement as MainPage;

                // Searches exactly two levels down: direct children that are view groups, then
                // their children. A bar nested deeper is not found.
                for (int i = 0; i <= ChildCount - 1; i++)
                {
                    if (GetChildAt(i) is global::Android.Views.ViewGroup vg)
                    {
                        for (int j = 0; j <= vg.ChildCount - 1; j++)
                        {
                            var child = vg.GetChildAt(j);
                            if (child is BottomNavigationView bn)
                            {
                                if (bn.LayoutParameters.Height != 0)
                                    TabBarHeight = bn.LayoutParameters.Height;
                                // Applied at once, so a page created with IsHide true starts with
                                // the bar collapsed.
                                bn.LayoutParameters.Height = tabbedPage.IsHide ? 0 : TabBarHeight;
                                bottomNavigation = bn;
                            }
                        }
                    }
                }


            }
        }



    }
}
