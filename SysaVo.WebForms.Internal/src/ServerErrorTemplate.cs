namespace SysaVo.WebForms.Internal
{
    using System.Collections.Generic;
    using System.Text;
    using System.Web;
    using System.Web.UI;

    /// <summary>
    /// Provides the default HTML markup that is rendered by FX controls when server-side errors occur.
    /// </summary>
    public class ServerErrorTemplate
    {
        /// <summary>
        /// A constant string that represents the placeholder for an icon image in the output HTML.
        /// </summary>
        public const string IconMarker = "<!--ICON-->";

        /// <summary>
        /// A constant string that represents the placeholder for title text in the output HTML.
        /// </summary>
        public const string TitleMarker = "<!--TITLE-->";

        /// <summary>
        /// A constant string that represents the placeholder for description text in the output HTML.
        /// </summary>
        public const string DescriptionMarker = "<!--DESCRIPTION-->";

        /// <summary>
        /// A constant string that represents the placeholder for description detail text in the
        /// output HTML.
        /// </summary>
        public const string DetailsMarker = "<!--DETAILS-->";

        /// <summary>
        /// The template for outer container markup within the HTML for a server error.
        /// </summary>
        private string containerTemplate;

        /// <summary>
        /// The template for the outer container markup within the HTML for the detailed
        /// description of a server error.
        /// </summary>
        private string detailsContainerTemplate;

        /// <summary>
        /// The template for the inner container markup within the HTML for individual
        /// details to a server error.
        /// </summary>
        private string detailItemTemplate;

        /// <summary>
        /// The class to apply to the output of the <see cref="ContainerTemplate"/>.
        /// </summary>
        private string containerClass;

        /// <summary>
        /// The class to apply to the output of the <see cref="DetailsContainerTemplate"/>.
        /// </summary>
        private string detailsContainerClass;

        /// <summary>
        /// The class to apply to the output of the <see cref="DetailItemTemplate"/>.
        /// </summary>
        private string detailItemClass;

        /// <summary>
        /// The URL  to an error icon image. The image is typically located within an "Icons"
        /// sub-directory relative to the error page. Remember that in markup URLs are resolved
        /// relative to the page that renders them.
        /// </summary>
        private string iconUrl;

        /// <summary>
        /// Initializes a new instance of the <see cref="ServerErrorTemplate"/> class.
        /// </summary>
        public ServerErrorTemplate()
        {
        }

        /// <summary>
        /// Gets or sets the HTML markup that surrounds the content of server-side errors.
        /// The markup holds the <see cref="IconMarker"/>, <see cref="TitleMarker"/>,
        /// <see cref="DescriptionMarker"/> and <see cref="DetailsMarker"/> placeholders,
        /// which are replaced when the template is rendered.
        /// </summary>
        /// <value>The HTML markup that surrounds the content of server-side errors.</value>
        public string ContainerTemplate
        {
            get
            {
                // The default is built on every read from the current ContainerClass, so a class
                // change takes effect even after earlier reads. A custom template set here does
                // not pick up ContainerClass.
                return this.containerTemplate ??
                    string.Format("<table class=\"{0}\"><tr><td valign=\"top\">{1}</td><td valign=\"top\"><p><b>{2}</b>: {3}</p></td></tr><tr><td colspan=\"2\">{4}</td></tr></table>", ContainerClass, IconMarker, TitleMarker, DescriptionMarker, DetailsMarker);
            }
            set
            {
                this.containerTemplate = value;
            }
        }

        /// <summary>
        /// Gets or sets the HTML markup that surrounds the description details of server-side
        /// errors and provides the control that toggles their visibility. The markup holds the
        /// <see cref="DetailsMarker"/> placeholder, which is replaced by the list of individual details.
        /// </summary>
        /// <value>The HTML markup that surrounds the description details of server-side errors
        /// and provides the control that toggles their visibility.</value>
        public string DetailsContainerTemplate
        {
            get
            {
                // The doubled braces are escapes for string.Format and come out as single
                // JavaScript braces. The script toggles this.parentElement.nextSibling, so the
                // hidden div must follow the closing </p> directly, with no whitespace between.
                // Otherwise nextSibling is a text node and has no style.
                return this.detailsContainerTemplate ??
                    string.Format("<p><a href=\"javascript:;\" onclick=\"javascript:var divstyle = this.parentElement.nextSibling.style; if (divstyle.visibility=='hidden') {{ divstyle.visibility='visible'; this.innerText='Hide details';}} else {{ divstyle.visibility='hidden'; this.innerText='Show details'; }}\">Show details</a></p><div style=\"visibility:hidden;\"><div class=\"{0}\">{1}</div></div>", DetailContinerClass, DetailsMarker);
            }
            set
            {
                this.detailsContainerTemplate = value;
            }
        }

        /// <summary>
        /// Gets or sets the HTML markup that surrounds each individual description detail of
        /// server-side errors. The markup holds the <see cref="DescriptionMarker"/> placeholder,
        /// which is replaced by the detail content.
        /// </summary>
        /// <value>The HTML markup that surrounds the the description details of server-side errors.</value>
        public string DetailItemTemplate
        {
            get
            {
                // A custom item template must contain the description marker. Otherwise every
                // item's text is dropped and only the surrounding markup repeats.
                return this.detailItemTemplate ??
                    string.Format("<p class=\"{0}\">{1}</p>", DetailItemClass, DescriptionMarker);
            }
            set
            {
                this.detailItemTemplate = value;
            }
        }

        /// <summary>
        /// Gets or sets the URL of the icon image that appears within the default error template. The image is typically located within an "Icons"
        /// sub-directory relative to the error page. When no URL is set, no icon is rendered.
        /// </summary>
        /// <value>The URL of the icon image that appears within the default error template.</value>
        public string IconUrl
        {
            get
            {
                return this.iconUrl;
            }

            set
            {
                this.iconUrl = value;
            }
        }

        /// <summary>
        /// Gets or sets the class name applied to the server error container. This is used
        /// by the default <see cref="ContainerTemplate"/>.
        /// </summary>
        /// <value>The class name applied to the server error container.</value>
        public string ContainerClass
        {
            get
            {
                // Several class names are separated by a space, which lands as-is in the class
                // attribute of the default template.
                return this.containerClass ?? "ELDEVEXRoot ELDEVEXErrorContainer";
            }

            set
            {
                this.containerClass = value;
            }
        }

        /// <summary>
        /// Gets or sets the class name applied to the server error details container.
        /// This is used by the default <see cref="DetailsContainerTemplate"/>.
        /// </summary>
        /// <value>The class name applied to the server error details container.</value>
        public string DetailContinerClass
        {
            get
            {
                // The default value applies whenever the backing field is null. Assigning null
                // therefore restores the default class names, while an empty string yields
                // class="".
                return detailsContainerClass ?? "ELDEVEXRoot ELDEVEXErrorDetailContainer";
            }

            set
            {
                this.detailsContainerClass = value;
            }
        }

        /// <summary>
        /// Gets or sets the class name applied to the server error detail container.
        /// This is used by the default <see cref="DetailItemTemplate"/>.
        /// </summary>
        /// <value>The class name applied to the server error detail container.</value>
        public string DetailItemClass
        {
            get
            {
                return this.detailItemClass ?? "ELDEVEXRoot ELDEVEXErrorDetailItem";
            }

            set
            {
                this.detailItemClass = value;
            }
        }

        /// <summary>
        /// Renders the template to the specified HTML that is written to the specified
        /// <paramref name="output"/>.
        /// </summary>
        /// <param name="output">The point the HTML output is written to.</param>
        /// <param name="title">The title of the error.</param>
        /// <param name="description">The description of the error.</param>
        /// <param name="details">The detaile information.</param>
        public void Render(HtmlTextWriter output, string title, string description, ICollection<string> details)
        {
            var writer = new StringBuilder();
            var container = ContainerTemplate;
            var detailsMarker = string.Empty;

            // A null or empty details collection leaves the details marker to be replaced by an
            // empty string at the end, so the whole show/hide block disappears from the output.
            if (details != null && details.Count > 0)
            {
                // The details container template itself holds the details marker, so the container
                // still holds that marker after this call. It is filled with the rendered items at
                // the end of the method.
                container = container.Replace(DetailsMarker, DetailsContainerTemplate);

                foreach (var item in details)
                {
                    // Each item is HTML-encoded before it is inserted, so a detail cannot inject
                    // markup or produce text that matches a marker. For example, "<b>" becomes
                    // "&lt;b&gt;". The item template's description marker is filled here, one item
                    // at a time, before the description replacement below runs.
                    writer.Append(DetailItemTemplate.Replace(DescriptionMarker, HttpUtility.HtmlEncode(item)));
                }

                detailsMarker = writer.ToString();
                // This resets the builder so it can be reused for the container. Without the
                // reset, the item markup would appear ahead of the container.
                writer.Length = 0;
            }

            // The markers are replaced in the whole container in place. Title and description go
            // before the details list is inserted, so the description replacement never reaches
            // into the already rendered items.
            writer.Append(container);
            writer.Replace(TitleMarker, HttpUtility.HtmlEncode(title));
            writer.Replace(DescriptionMarker, HttpUtility.HtmlEncode(description));
            // The icon URL is attribute-encoded because it lands inside src="...". An unset or
            // empty URL removes the marker and renders no image.
            writer.Replace(IconMarker, string.IsNullOrEmpty(IconUrl) ? string.Empty : string.Format("<img src=\"{0}\" />", HttpUtility.HtmlAttributeEncode(IconUrl)));
            // This must run after the container's markers are filled and after the details
            // container was spliced in. That way every detail item lands in the innermost div.
            writer.Replace(DetailsMarker, detailsMarker);

            // With a null output the markup is still built, but nothing is written.
            if (output != null)
            {
                output.Write(writer.ToString());
            }
        }
    }
}
