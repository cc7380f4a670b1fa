/*
 * Maps an integer page-switch code to a Transition resource, found by key from a
 * TransitionPresenter. getInTransition is used for entering a page and getBackTransition for going
 * back. Both use TryFindResource with an "as" cast, so a missing key or a resource of another type
 * gives null instead of an exception. The two tables differ: going in, most codes pick their own
 * named transition, while going back nearly every animated code falls to FadeTransition.
 */
using Common.Transitions;

namespace Common.Data
{
    public class PageSwitchTypeUtil
    {
        /// <summary>
        /// Codes 2 to 14 each look up one keyed resource. Code 1 and any code outside 1 to 14 leave
        /// the result null, so the caller gets no transition; for example, 9 looks up
        /// "3DRotateTransition" and 15 returns null.
        /// </summary>
        public static Transition getInTransition(TransitionPresenter page, int pageSwitchType)
        {
            Transition transition = null;
            // Code 1 does no lookup and keeps the null set above.
            if (pageSwitchType == 1)
            {
                //NullTransition
            }
            else if (pageSwitchType == 2)
            {
                //FadeTransition
                transition = page.TryFindResource("FadeTransition") as Transition;
            }
            else if (pageSwitchType == 3)
            {
                //CircleStoryboardTransition
                transition = page.TryFindResource("CircleStoryboardTransition") as Transition;
            }
            else if (pageSwitchType == 4)
            {
                //WaveStoryboardTransition
                transition = page.TryFindResource("WaveStoryboardTransition") as Transition;
            }
            else if (pageSwitchType == 5)
            {
                //HorizontalWipeStoryboardTransition
                transition = page.TryFindResource("HorizontalWipeStoryboardTransition") as Transition;
            }
            else if (pageSwitchType == 6)
            {
                //BottomToTopWipeStoryboardTransition
                transition = page.TryFindResource("BottomToTopWipeStoryboardTransition") as Transition;
            }
            else if (pageSwitchType == 7)
            {
                //RollStoryboardTransition
                transition = page.TryFindResource("RollStoryboardTransition") as Transition;
            }
            else if (pageSwitchType == 8)
            {
                //ShowPageStoryboardTransition
                transition = page.TryFindResource("ShowPageStoryboardTransition") as Transition;
            }
            else if (pageSwitchType == 9)
            {
                //3DRotateTransition
                transition = page.TryFindResource("3DRotateTransition") as Transition;
            }
            else if (pageSwitchType == 10)
            {
                //3DSpinTransition
                transition = page.TryFindResource("3DSpinTransition") as Transition;
            }
            else if (pageSwitchType == 11)
            {
                //3DExplosionTransition
                transition = page.TryFindResource("3DExplosionTransition") as Transition;
            }
            else if (pageSwitchType == 12)
            {
                // PushToLeftTransition
                transition = page.TryFindResource("PushToLeftTransition") as Transition;
            }
            else if (pageSwitchType == 13)
            {
                // CompressToLeftTransition
                transition = page.TryFindResource("CompressToLeftTransition") as Transition;

            }
            else if (pageSwitchType == 14)
            {
                //MoveToCenter
                transition = page.TryFindResource("MoveToCenterTransition") as Transition;

            }
            // Null here means code 1, an unknown code, or a key that was not found or is not a
            // Transition.
            return transition;
        }

        /// <summary>
        /// Starts from "DefaultTransition" and overrides it by code: 1 reads DefaultTransition
        /// again, 8 uses ShowPageStoryboardTransition, and 2 to 7 and 9 to 13 all use
        /// FadeTransition. For example, code 3 enters with CircleStoryboardTransition but goes back
        /// with FadeTransition.
        /// </summary>
        public static Transition getBackTransition(TransitionPresenter page, int pageSwitchType)
        {
            // Code 14, zero, negative and larger codes all return this default, unlike
            // getInTransition, which gives null for them; it is itself null if the key is not
            // found.
            Transition transition = page.TryFindResource("DefaultTransition") as Transition;
            if (pageSwitchType == 1)
            {
                //NullTransition
                transition = page.TryFindResource("DefaultTransition") as Transition;
            }
            else if (pageSwitchType == 2)
            {
                //FadeTransition
                transition = page.TryFindResource("FadeTransition") as Transition;
            }
            else if (pageSwitchType == 3)
            {
                //CircleStoryboardTransition
                transition = page.TryFindResource("FadeTransition") as Transition;
            }
            else if (pageSwitchType == 4)
            {
                //WaveStoryboardTransition
                transition = page.TryFindResource("FadeTransition") as Transition;
            }
            else if (pageSwitchType == 5)
            {
                //HorizontalWipeStoryboardTransition
                transition = page.TryFindResource("FadeTransition") as Transition;
            }
            else if (pageSwitchType == 6)
            {
                //BottomToTopWipeStoryboardTransition
                transition = page.TryFindResource("FadeTransition") as Transition;
            }
            else if (pageSwitchType == 7)
            {
                //RollStoryboardTransition
                transition = page.TryFindResource("FadeTransition") as Transition;
            }
            else if (pageSwitchType == 8)
            {
                //ShowPageStoryboardTransition
                transition = page.TryFindResource("ShowPageStoryboardTransition") as Transition;
            }
            else if (pageSwitchType == 9)
            {
                //3DRotateTransition
                transition = page.TryFindResource("FadeTransition") as Transition;
            }
            else if (pageSwitchType == 10)
            {
                //3DSpinTransition
                transition = page.TryFindResource("FadeTransition") as Transition;
            }
            else if (pageSwitchType == 11)
            {
                //3DExplosionTransition
                transition = page.TryFindResource("FadeTransition") as Transition;
            }
            else if (pageSwitchType == 12)
            {
                // PushToLeftTransition
                transition = page.TryFindResource("FadeTransition") as Transition;
            } else if (pageSwitchType == 13)
            {
                // CompressToLeftTransition
                transition = page.TryFindResource("FadeTransition") as Transition;

            }
            // Can still be null when the chosen key is missing or is not a Transition.
            return transition;
        }
    }
}
