/*
 * A licensing badge control: a Button whose content is a horizontal StackPanel holding an image
 * and then a text. Setting ImageUriPath loads the image, but only from an absolute URI. Each of
 * the six brush setters stores its brush and recolours at once, and entering or leaving with the
 * mouse recolours as well. The button therefore shows the hover brushes while the mouse is over it
 * and the normal ones otherwise. UserData is only stored here.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace Autodesk.Inventor.InvAIRLookContent
{
    /// <summary>
    /// The licensing badge in the InfoCenter toolbar: a button holding the badge image and a text,
    /// coloured by the Clic brushes, the hover ones while the mouse is over it.
    /// </summary>
    public class ClicControl : UserControl
    {
        /// <summary>
        /// Internal rather than private, so other code in the assembly can reach the button and the
        /// text directly; the constructor nests both inside the control.
        /// </summary>
        internal Button mButton = new Button();
        internal TextBlock mText = new TextBlock();

        /// <summary>
        /// The image half of the button's content; only the ImageUriPath setter changes its Source.
        /// </summary>
        private readonly Image m_badge = new Image();
        private string m_imageUriPath = null;
        /// <summary>
        /// Each brush stays null until its property is set, and UpdateColors assigns whatever is
        /// stored, null included.
        /// </summary>
        private Brush m_backgroundBrush = null;
        private Brush m_borderBrush = null;
        private Brush m_foregroundBrush = null;
        private Brush m_hoverBackgroundBrush = null;
        private Brush m_hoverBorderBrush = null;
        private Brush m_hoverForegroundBrush = null;

        public ClicControl()
        {
            mText.VerticalAlignment = VerticalAlignment.Center;

            StackPanel content = new StackPanel { Orientation = Orientation.Horizontal };
            content.Children.Add(m_badge);
            content.Children.Add(mText);
            mButton.Content = content;
            Content = mButton;
        }

        /// <summary>
        /// The action that a click sends back to the licensing service.
        /// </summary>
        public object UserData { get; set; }

        /// <summary>
        /// The address of the badge image; none when it is empty or not an absolute address.
        /// </summary>
        public string ImageUriPath
        {
            get { return m_imageUriPath; }
            set
            {
                m_imageUriPath = value;
                Uri uri = null;
                // TryCreate fails on a null or relative string, for example "badge.png", and the
                // image is then cleared rather than kept from an earlier value.
                m_badge.Source = Uri.TryCreate(value, UriKind.Absolute, out uri) ? new BitmapImage(uri) : null;
            }
        }

        public Brush ClicBackgroundBrush
        {
            get { return m_backgroundBrush; }
            // Every brush setter calls UpdateColors, so a new brush shows at once in whichever
            // state the mouse is in, not only after the next enter or leave.
            set { m_backgroundBrush = value; UpdateColors(); }
        }

        public Brush ClicBorderBrush
        {
            get { return m_borderBrush; }
            set { m_borderBrush = value; UpdateColors(); }
        }

        public Brush ClicForegroundBrush
        {
            get { return m_foregroundBrush; }
            set { m_foregroundBrush = value; UpdateColors(); }
        }

        public Brush ClicHoverBackgroundBrush
        {
            get { return m_hoverBackgroundBrush; }
            set { m_hoverBackgroundBrush = value; UpdateColors(); }
        }

        public Brush ClicHoverBorderBrush
        {
            get { return m_hoverBorderBrush; }
            set { m_hoverBorderBrush = value; UpdateColors(); }
        }

        public Brush ClicHoverForegroundBrush
        {
            get { return m_hoverForegroundBrush; }
            set { m_hoverForegroundBrush = value; UpdateColors(); }
        }

        protected override void OnMouseEnter(MouseEventArgs e)
        {
            base.OnMouseEnter(e);
            // UpdateColors decides from IsMouseOver, not from which of the two handlers called it.
            UpdateColors();
        }

        protected override void OnMouseLeave(MouseEventArgs e)
        {
            base.OnMouseLeave(e);
            UpdateColors();
        }

        private void UpdateColors()
        {
            // There is no fallback between the two sets: while hovering with
            // ClicHoverBackgroundBrush unset, the background becomes null even if
            // ClicBackgroundBrush is set.
            bool bHover = IsMouseOver;
            mButton.Background = bHover ? m_hoverBackgroundBrush : m_backgroundBrush;
            mButton.BorderBrush = bHover ? m_hoverBorderBrush : m_borderBrush;
            mText.Foreground = bHover ? m_hoverForegroundBrush : m_foregroundBrush;
        }
    }
}
