/*
 * Supplies a content pack to RoR2's ContentManager. Init creates the single provider instance and
 * subscribes to collectContentPackProviders, and through that event AddContentPack hands the
 * instance to the manager. Static-content loading and finalizing report full progress at once.
 * GenerateContentPackAsync stamps the shared static contentPack with the identifier and copies it
 * into the manager's output.
 */
using System.Collections;
using RoR2;
using RoR2.ContentManagement;
using static RoR2.ContentManagement.ContentManager;

namespace ChaoticItemsMod
{
    public class ChaoticContentPack : IContentPackProvider
    {
        public string identifier => "privovan.ChaoticItemsMod";

        /// <summary>
        /// Anything registered here has to be added before GenerateContentPackAsync copies it into
        /// the manager's output.
        /// </summary>
        public static ContentPack contentPack = new ContentPack();

        public static ChaoticContentPack chaoticContentPack
        {
            get; private set;
        }

        private static void Init()
        {
            chaoticContentPack = new ChaoticContentPack();

            collectContentPackProviders += AddContentPack;
        }

        private static void AddContentPack(AddContentPackProviderDelegate AddContentPackProvider)
        {
            AddContentPackProvider(chaoticContentPack);
        }

        public IEnumerator LoadStaticContentAsync(LoadStaticContentAsyncArgs args)
        {
            args.ReportProgress(1);
            yield break;
        }

        public IEnumerator GenerateContentPackAsync(GetContentPackAsyncArgs args)
        {
            contentPack.identifier = identifier;
            ContentPack.Copy(contentPack, args.output);
            args.ReportProgress(1f);
            yield break;
        }

        public IEnumerator FinalizeAsync(FinalizeAsyncArgs args)
        {
            args.ReportProgress(1f);
            yield break;
        }
    }
}
