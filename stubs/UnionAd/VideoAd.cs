// Stand-in for the Union ad network's SDK (no ad network is reached here): a video ad loads at
// once, and showing it reports it shown, rewarded (reward ads only) and closed to its listener,
// as (event, ad ID). No billing, no sign-in.
using System;

namespace UnionAd
{
    public class VideoAd
    {
        public const int Loaded = 1, Shown = 2, Rewarded = 3, Closed = 4;
        readonly string id;
        readonly bool reward;
        readonly Action<int, string> listener;

        public bool IsReady { get; private set; }

        VideoAd(string id, bool reward, Action<int, string> listener)
        {
            this.id = id;
            this.reward = reward;
            this.listener = listener;
        }

        public static VideoAd Load(string id, bool reward, Action<int, string> listener)
        {
            var ad = new VideoAd(id, reward, listener) { IsReady = true };
            listener(Loaded, id);
            return ad;
        }

        public void Show()
        {
            if (!IsReady) return;
            IsReady = false;
            listener(Shown, id);
            if (reward) listener(Rewarded, id);
            listener(Closed, id);
        }

        public void Dispose() { IsReady = false; }
    }
}
