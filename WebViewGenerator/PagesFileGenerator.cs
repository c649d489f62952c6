/*
 * Runs six page generators in turn over the same class names and assembly: edit code-behind, edit
 * markup, thumbnails markup, thumbnails code-behind, landing markup and landing code-behind. Each
 * reads only its own template and creates its own per-class folder, so none depends on the output
 * of another.
 */
namespace WebViewGenerator
{
    using System.Collections.Generic;
    using System.Reflection;
    using PagesGenerators;
    using Core;


    public class PagesFileGenerator
    {
        public PagesFileGenerator(Assembly assembly)
        {
            Assembly = assembly;
        }


        public Assembly Assembly { get; set; }


        public void Execute(IEnumerable<string> selectedClassNames)
        {
            // Each generator resolves every selected name through this same assembly.
            var codeBehindFileGenerator = new EditCodeBehindFileGenerator(Assembly);
            codeBehindFileGenerator.Execute(selectedClassNames);
            var pageFileGenerator = new EditPageFileGenerator(Assembly);
            pageFileGenerator.Execute(selectedClassNames);
            var thumbnailsPageFileGenerator = new ThumbnailsPageFileGenerator(Assembly);
            thumbnailsPageFileGenerator.Execute(selectedClassNames);
            var thumbnailsCodeBehindFileGenerator = new ThumbnailsCodeBehindFileGenerator(Assembly);
            thumbnailsCodeBehindFileGenerator.Execute(selectedClassNames);
            var landingPageFileGenerator = new LandingPageFileGenerator(Assembly);
            landingPageFileGenerator.Execute(selectedClassNames);
            var landingCodeBehindFileGenerator = new LandingCodeBehindFileGenerator(Assembly);
            landingCodeBehindFileGenerator.Execute(selectedClassNames);
        }
    }
}
