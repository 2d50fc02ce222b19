/*
 * Defines a CMS block that lists content recommendations. Editors set how many recommendations to
 * show, pick a delivery widget whose API key is stored, and edit a Mustache-style HTML template
 * for each item. New instances start with two recommendations and a ready-made template.
 */
using System.ComponentModel.DataAnnotations;
using EPiServer.Core;
using EPiServer.DataAbstraction;
using EPiServer.DataAnnotations;
using EPiServer.Personalization.Content.UI.Configuration;
using EPiServer.Personalization.Content.UI.EditorDescriptors;

namespace EPiServer.Personalization.Content.UI.FrontEnd.Blocks
{
    [ContentType(
       DisplayName = "Content Recommendations Block",
       GUID = "41CCC1EE-68AC-48F9-804B-B9A4054AEAA4",
       Description = "List of content recommendations based on topic interests",
       GroupName = "CmsPersonalization"
   )]
    public class ContentRecommendationsBlock : BlockData
    {
        [Display(Name = "Number of recommendations", Order = 10)]
        public virtual int NumberOfRecommendations { get; set; }

        /// <summary>
        /// The UI hint routes this property to DeliverySelector, so its value is an API key chosen
        /// from the delivery list rather than free text.
        /// </summary>
        [Display(Name = "Delivery Widget", Order = 20)]
        [UIHint(Constants.UIHint_Delivery)]
        public virtual string DeliveryAPIKey { get; set; }

        /// <summary>
        /// This hint selects the client editor from the CodeMirror descriptor for the template
        /// text.
        /// </summary>
        [Display(Name = "Recommendations Template", Order = 30)]
        [UIHint(CodeMirrorEditorDescriptor.UIHint)]
        public virtual string RecommendationsTemplate { get; set; }

        public override void SetDefaultValues(ContentType contentType)
        {
            base.SetDefaultValues(contentType);

            NumberOfRecommendations = 2;
            // The template repeats its markup for each entry in content and adds the image only
            // when main_image_url is set. It lists every topic title and shows source and author
            // only when they are present. The ampersand in the image query string is HTML-encoded.
            RecommendationsTemplate = 
@"{{#content}}
    <div class=""obroza-recommendation"">
        {{#main_image_url}}
        <a href=""{{link_url}}""><img src=""{{main_image_url}}?w=150&amp;h=150"" class=""image"" /></a>
        {{/main_image_url}}

        <h3><a href=""{{link_url}}"">{{title}}</a></h3>
        <p>
            {{abstract}}
            <a href=""{{link_url}}"">Read more...</a>
        </p>

        <div class=""meta"">
            <ul class=""topics"">
                {{#topics}}
                <li>{{title}}</li>
                {{/topics}}
            </ul>
            {{#source}}
            <span class=""source"">{{title}}</span>
            {{/source}}
            {{#author}}
            <span class=""author"">{{title}}</span>
            {{/author}}
        </div>
    </div>
{{/content}}";
        }
    }
}
