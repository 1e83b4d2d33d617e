/*
 * Fills in default gameplay values on piece and panel definition objects by testing the runtime
 * type of the object passed in and writing a fixed set of values for the first type that matches.
 * SetPieceValue covers PieceDefinition kinds: two scores, ten behaviour flags, five timing floats
 * and an array of image names. SetPanelValue covers PanelDefinition kinds with four flag and score
 * fields plus image names. Both methods change the caller's object in place and return nothing. A
 * type that matches no branch is left untouched. The only Unity call is a Resources.Load made for
 * SpecialFive.
 */
using UnityEngine;

/// <summary>
/// Holds no state of its own. Each call reads only the argument's runtime type and writes to that
/// argument, so calling a method again on the same object simply reassigns the same fields and
/// allocates fresh image-name arrays.
/// </summary>
public static class DefaultValueSetter
{
    /// <summary>
    /// Picks one branch through an if/else-if chain of 'is' tests, so at most one branch runs, and
    /// the first test that succeeds wins. If a listed type derived from one tested earlier, it
    /// would receive the earlier type's values. A null argument fails every 'is' test, so the call
    /// does nothing and throws nothing. Every branch assigns the same sixteen members, createScore
    /// through imageNames, so a definition's previous values do not survive a matched call.
    /// SpecialFive also sets rainbowTail.
    /// </summary>
    public static void SetPieceValue(PieceDefinition _pd)
    {
        if (_pd is NormalPiece)
        {
            // Plain piece: nothing on creation and 10 on destruction, falling and matchable. Apart
            // from GoldPiece, it is the only piece kind with ignoreShuffle false. Every other
            // branch below sets ignoreShuffle to true.
            _pd.createScore = 0;
            _pd.destroyScore = 10;
            // isSlidableSide and hasPerformPower are false in every branch of this method. They
            // are still assigned each time, so a value set earlier on the object is always
            // cleared.
            _pd.isFallable = true;
            _pd.isMatchable = true;
            _pd.ignoreShuffle = false;
            _pd.isDestroyable = true;
            _pd.isSlidableSide = false;
            _pd.isSplashHitable = false;
            _pd.hasMatchCondition = true;
            _pd.hasPerformPower = false;
            // All five timing values are zero for this kind. The line, bomb, X, rainbow and twotwo
            // kinds further down use non-zero startDelay, sequenceDelay and effectTime instead.
            _pd.retainmentTime = 0.0f;
            _pd.destroyStartDelay = 0.0f;
            _pd.startDelay = 0.0f;
            _pd.sequenceDelay = 0.0f;
            _pd.effectTime = 0.0f;
            // Six names, one per colour, in the order red, yellow, green, blue, purple, orange.
            // Every other six-entry coloured array in this file uses the same order, so a given
            // index picks the same colour in each of them, for example index 2 gives green.
            _pd.imageNames = new string[] { "block_red", "block_yellow", "block_green", "block_blue", "block_purple", "block_orange" };
        }

        else if (_pd is HorizontalPiece)
        {
            // HorizontalPiece, VerticalPiece and BombPiece share every value except createScore
            // (60, 60 and 100) and the image-name prefix. Each uses startDelay and sequenceDelay
            // 0.1 and effectTime 0.7, which is the longest effectTime assigned anywhere in this
            // method.
            _pd.createScore = 60;
            _pd.destroyScore = 10;
            _pd.isFallable = true;
            _pd.isMatchable = true;
            _pd.ignoreShuffle = true;
            _pd.isDestroyable = true;
            _pd.isSlidableSide = false;
            _pd.isSplashHitable = false;
            _pd.hasMatchCondition = true;
            _pd.hasPerformPower = false;
            _pd.retainmentTime = 0.0f;
            _pd.destroyStartDelay = 0.0f;
            _pd.startDelay = 0.1f;
            _pd.sequenceDelay = 0.1f;
            _pd.effectTime = 0.7f;
            _pd.imageNames = new string[] { "h_red", "h_yellow", "h_green", "h_blue", "h_purple", "h_orange" };
        }

        else if (_pd is VerticalPiece)
        {
            // Identical to HorizontalPiece except for the image names, which use the v_ prefix
            // instead of h_.
            _pd.createScore = 60;
            _pd.destroyScore = 10;
            _pd.isFallable = true;
            _pd.isMatchable = true;
            _pd.ignoreShuffle = true;
            _pd.isDestroyable = true;
            _pd.isSlidableSide = false;
            _pd.isSplashHitable = false;
            _pd.hasMatchCondition = true;
            _pd.hasPerformPower = false;
            _pd.retainmentTime = 0.0f;
            _pd.destroyStartDelay = 0.0f;
            _pd.startDelay = 0.1f;
            _pd.sequenceDelay = 0.1f;
            _pd.effectTime = 0.7f;
            _pd.imageNames = new string[] { "v_red", "v_yellow", "v_green", "v_blue", "v_purple", "v_orange" };
        }

        else if (_pd is BombPiece)
        {
            // Only createScore differs from the two line pieces: 100 here against their 60.
            _pd.createScore = 100;
            _pd.destroyScore = 10;
            _pd.isFallable = true;
            _pd.isMatchable = true;
            _pd.ignoreShuffle = true;
            _pd.isDestroyable = true;
            _pd.isSlidableSide = false;
            _pd.isSplashHitable = false;
            _pd.hasMatchCondition = true;
            _pd.hasPerformPower = false;
            _pd.retainmentTime = 0.0f;
            _pd.destroyStartDelay = 0.0f;
            _pd.startDelay = 0.1f;
            _pd.sequenceDelay = 0.1f;
            _pd.effectTime = 0.7f;
            _pd.imageNames = new string[] { "bomb_red", "bomb_yellow", "bomb_green", "bomb_blue", "bomb_purple", "bomb_orange" };
        }

        else if (_pd is SpecialFive)
        {
            // The only piece kind that is not matchable yet keeps hasMatchCondition true. Every
            // other kind with hasMatchCondition true is also matchable. Its startDelay of 0.5 is
            // the longest in this method, paired with a short sequenceDelay of 0.05.
            _pd.createScore = 100;
            _pd.destroyScore = 10;
            _pd.isFallable = true;
            _pd.isMatchable = false;
            _pd.ignoreShuffle = true;
            _pd.isDestroyable = true;
            _pd.isSlidableSide = false;
            _pd.isSplashHitable = false;
            _pd.hasMatchCondition = true;
            _pd.hasPerformPower = false;
            _pd.retainmentTime = 0.0f;
            _pd.destroyStartDelay = 0.0f;
            _pd.startDelay = 0.5f;
            _pd.sequenceDelay = 0.05f;
            _pd.effectTime = 0.15f;
            // A single image name, so this kind has no colour variants. After this line,
            // rainbowTail is loaded from the Resources path Prefabs/Trail2 on every call. If no
            // asset exists there, or the asset is not a GameObject, the 'as' cast leaves
            // rainbowTail null. The cast of _pd to SpecialFive cannot give null, because this
            // branch is only entered after the same 'is' test passed.
            _pd.imageNames = new string[] { "rainbow" };
            (_pd as SpecialFive).rainbowTail = Resources.Load("Prefabs/Trail2") as GameObject;
        }

        else if (_pd is IcePopPiece)
        {
            // IcePopPiece, IcecreamConePiece, CollectPenguinPiece, Collect04Piece and
            // Collect05Piece share one profile: 0 on creation, 500 on destruction, falling,
            // neither matchable nor destroyable, and no match condition. Apart from the image
            // name, the only difference is that IcecreamConePiece has effectTime 0.0 where the
            // other four have 0.15.
            _pd.createScore = 0;
            _pd.destroyScore = 500;
            _pd.isFallable = true;
            _pd.isMatchable = false;
            _pd.ignoreShuffle = true;
            // isDestroyable is false for seven piece kinds: the five sharing this profile,
            // GoldPiece and Boss4Piece. A non-zero destroyScore is still assigned to each of them.
            _pd.isDestroyable = false;
            _pd.isSlidableSide = false;
            _pd.isSplashHitable = false;
            _pd.hasMatchCondition = false;
            _pd.hasPerformPower = false;
            _pd.retainmentTime = 0.0f;
            _pd.destroyStartDelay = 0.0f;
            _pd.startDelay = 0.0f;
            _pd.sequenceDelay = 0.0f;
            _pd.effectTime = 0.15f;
            _pd.imageNames = new string[] { "sinker_1" };
        }

        else if (_pd is IcecreamConePiece)
        {
            // Same as IcePopPiece except that effectTime is 0.0 and the image name differs.
            _pd.createScore = 0;
            _pd.destroyScore = 500;
            _pd.isFallable = true;
            _pd.isMatchable = false;
            _pd.ignoreShuffle = true;
            _pd.isDestroyable = false;
            _pd.isSlidableSide = false;
            _pd.isSplashHitable = false;
            _pd.hasMatchCondition = false;
            _pd.hasPerformPower = false;
            _pd.retainmentTime = 0.0f;
            _pd.destroyStartDelay = 0.0f;
            _pd.startDelay = 0.0f;
            _pd.sequenceDelay = 0.0f;
            _pd.effectTime = 0.0f;
            _pd.imageNames = new string[] { "sinker_2" };
        }

        else if (_pd is TimeBombPiece)
        {
            // Matchable and destroyable, but with hasMatchCondition false. destroyScore is 120 and
            // there is nothing on creation. Its six images follow the shared colour order.
            _pd.createScore = 0;
            _pd.destroyScore = 120;
            _pd.isFallable = true;
            _pd.isMatchable = true;
            _pd.ignoreShuffle = true;
            _pd.isDestroyable = true;
            _pd.isSlidableSide = false;
            _pd.isSplashHitable = false;
            _pd.hasMatchCondition = false;
            _pd.hasPerformPower = false;
            _pd.retainmentTime = 0.0f;
            _pd.destroyStartDelay = 0.0f;
            _pd.startDelay = 0.0f;
            _pd.sequenceDelay = 0.0f;
            _pd.effectTime = 0.15f;
            _pd.imageNames = new string[] { "movebomb_red", "movebomb_yellow", "movebomb_green", "movebomb_blue", "movebomb_purple", "movebomb_orange" };
        }

        else if (_pd is SpiralSnowPiece)
        {
            // SpiralSnowPiece, BoosterEffectAbsorberPiece, JollyfishPiece and Jollyfish2Piece
            // receive identical values: 75 on destruction, not matchable, destroyable,
            // isSplashHitable true and all timings zero. Only their single image name differs.
            _pd.createScore = 0;
            _pd.destroyScore = 75;
            _pd.isFallable = true;
            _pd.isMatchable = false;
            _pd.ignoreShuffle = true;
            _pd.isDestroyable = true;
            _pd.isSlidableSide = false;
            // isSplashHitable is true for seven piece kinds: these four plus
            // ChocolateCaramelPiece, SugarCookiePiece and CocoaMarshmallowPiece. Every one of them
            // is also set unmatchable.
            _pd.isSplashHitable = true;
            _pd.hasMatchCondition = false;
            _pd.hasPerformPower = false;
            _pd.retainmentTime = 0.0f;
            _pd.destroyStartDelay = 0.0f;
            _pd.startDelay = 0.0f;
            _pd.sequenceDelay = 0.0f;
            _pd.effectTime = 0.0f;
            _pd.imageNames = new string[] { "default_blocker" };
        }

        else if (_pd is BoosterEffectAbsorberPiece)
        {
            // Same values as SpiralSnowPiece; only the image name differs.
            _pd.createScore = 0;
            _pd.destroyScore = 75;
            _pd.isFallable = true;
            _pd.isMatchable = false;
            _pd.ignoreShuffle = true;
            _pd.isDestroyable = true;
            _pd.isSlidableSide = false;
            _pd.isSplashHitable = true;
            _pd.hasMatchCondition = false;
            _pd.hasPerformPower = false;
            _pd.retainmentTime = 0.0f;
            _pd.destroyStartDelay = 0.0f;
            _pd.startDelay = 0.0f;
            _pd.sequenceDelay = 0.0f;
            _pd.effectTime = 0.0f;
            _pd.imageNames = new string[] { "booster_effect_absorber" };
        }

        else if (_pd is PenguinPiece)
        {
            // PenguinPiece, MysteryPiece, ChameleonPiece and GlazedPiece are matchable six-colour
            // kinds with hasMatchCondition false and nothing on creation. They differ only in
            // destroyScore, destroyStartDelay, effectTime and image names.
            _pd.createScore = 0;
            _pd.destroyScore = 10;
            _pd.isFallable = true;
            _pd.isMatchable = true;
            _pd.ignoreShuffle = true;
            _pd.isDestroyable = true;
            _pd.isSlidableSide = false;
            _pd.isSplashHitable = false;
            _pd.hasMatchCondition = false;
            _pd.hasPerformPower = false;
            _pd.retainmentTime = 0.0f;
            _pd.destroyStartDelay = 0.0f;
            _pd.startDelay = 0.0f;
            _pd.sequenceDelay = 0.0f;
            _pd.effectTime = 0.0f;
            // Same colour order as the other six-entry arrays, although the colour word comes
            // first in each name here rather than last.
            _pd.imageNames = new string[] { "RedPenguin", "YellowPenguin", "GreenPenguin", "BluePenguin", "PurplePenguin", "OrangePenguin" };
        }

        else if (_pd is MysteryPiece)
        {
            _pd.createScore = 0;
            _pd.destroyScore = 10;
            _pd.isFallable = true;
            _pd.isMatchable = true;
            _pd.ignoreShuffle = true;
            _pd.isDestroyable = true;
            _pd.isSlidableSide = false;
            _pd.isSplashHitable = false;
            _pd.hasMatchCondition = false;
            _pd.hasPerformPower = false;
            _pd.retainmentTime = 0.0f;
            // Only MysteryPiece (0.3) and TwotwoPiece (0.1) have a non-zero destroyStartDelay;
            // every other kind uses 0.0.
            _pd.destroyStartDelay = 0.3f;
            _pd.startDelay = 0.0f;
            _pd.sequenceDelay = 0.0f;
            _pd.effectTime = 0.15f;
            _pd.imageNames = new string[] { "random_red", "random_yellow", "random_green", "random_blue", "random_purple", "random_orange" };
        }

        else if (_pd is ChameleonPiece)
        {
            _pd.createScore = 0;
            // With createScore and destroyScore both 0, ChameleonPiece is the only piece kind that
            // earns no points from either value.
            _pd.destroyScore = 0;
            _pd.isFallable = true;
            _pd.isMatchable = true;
            _pd.ignoreShuffle = true;
            _pd.isDestroyable = true;
            _pd.isSlidableSide = false;
            _pd.isSplashHitable = false;
            _pd.hasMatchCondition = false;
            _pd.hasPerformPower = false;
            _pd.retainmentTime = 0.0f;
            _pd.destroyStartDelay = 0.0f;
            _pd.startDelay = 0.0f;
            _pd.sequenceDelay = 0.0f;
            _pd.effectTime = 0.15f;
            // Reuses exactly the six image names of NormalPiece, so the two kinds resolve to the
            // same image for each colour.
            _pd.imageNames = new string[] { "block_red", "block_yellow", "block_green", "block_blue", "block_purple", "block_orange" };
        }

        else if (_pd is XPiece)
        {
            // Same scores as BombPiece (100 on creation, 10 on destruction), but with the shorter
            // timing set of startDelay 0.15, sequenceDelay 0.05 and effectTime 0.15.
            // RainbowBombPiece, RainbowXPiece and TwotwoPiece use the same timing set.
            _pd.createScore = 100;
            _pd.destroyScore = 10;
            _pd.isFallable = true;
            _pd.isMatchable = true;
            _pd.ignoreShuffle = true;
            _pd.isDestroyable = true;
            _pd.isSlidableSide = false;
            _pd.isSplashHitable = false;
            _pd.hasMatchCondition = true;
            _pd.hasPerformPower = false;
            _pd.retainmentTime = 0.0f;
            _pd.destroyStartDelay = 0.0f;
            _pd.startDelay = 0.15f;
            _pd.sequenceDelay = 0.05f;
            _pd.effectTime = 0.15f;
            _pd.imageNames = new string[] { "x_red", "x_yellow", "x_green", "x_blue", "x_purple", "x_orange" };
        }

        else if (_pd is CollectPenguinPiece)
        {
            // Same profile as IcePopPiece, including effectTime 0.15; only the image name differs.
            _pd.createScore = 0;
            _pd.destroyScore = 500;
            _pd.isFallable = true;
            _pd.isMatchable = false;
            _pd.ignoreShuffle = true;
            _pd.isDestroyable = false;
            _pd.isSlidableSide = false;
            _pd.isSplashHitable = false;
            _pd.hasMatchCondition = false;
            _pd.hasPerformPower = false;
            _pd.retainmentTime = 0.0f;
            _pd.destroyStartDelay = 0.0f;
            _pd.startDelay = 0.0f;
            _pd.sequenceDelay = 0.0f;
            _pd.effectTime = 0.15f;
            _pd.imageNames = new string[] { "sinker_3" };
        }

        else if (_pd is JollyfishPiece)
        {
            // Same values as SpiralSnowPiece; only the image name differs.
            _pd.createScore = 0;
            _pd.destroyScore = 75;
            _pd.isFallable = true;
            _pd.isMatchable = false;
            _pd.ignoreShuffle = true;
            _pd.isDestroyable = true;
            _pd.isSlidableSide = false;
            _pd.isSplashHitable = true;
            _pd.hasMatchCondition = false;
            _pd.hasPerformPower = false;
            _pd.retainmentTime = 0.0f;
            _pd.destroyStartDelay = 0.0f;
            _pd.startDelay = 0.0f;
            _pd.sequenceDelay = 0.0f;
            _pd.effectTime = 0.0f;
            _pd.imageNames = new string[] { "multi_blocker_1" };
        }

        else if (_pd is RainbowBombPiece)
        {
            // RainbowBombPiece and RainbowXPiece are identical apart from their one image name.
            // Both are unmatchable but destroyable, give 0 on creation and 20 on destruction, and
            // use the XPiece timing set.
            _pd.createScore = 0;
            _pd.destroyScore = 20;
            _pd.isFallable = true;
            _pd.isMatchable = false;
            _pd.ignoreShuffle = true;
            _pd.isDestroyable = true;
            _pd.isSlidableSide = false;
            _pd.isSplashHitable = false;
            _pd.hasMatchCondition = false;
            _pd.hasPerformPower = false;
            _pd.retainmentTime = 0.0f;
            _pd.destroyStartDelay = 0.0f;
            _pd.startDelay = 0.15f;
            _pd.sequenceDelay = 0.05f;
            _pd.effectTime = 0.15f;
            _pd.imageNames = new string[] { "bomb_rainbow" };
        }

        else if (_pd is RainbowXPiece)
        {
            // Same values as RainbowBombPiece; only the image name differs.
            _pd.createScore = 0;
            _pd.destroyScore = 20;
            _pd.isFallable = true;
            _pd.isMatchable = false;
            _pd.ignoreShuffle = true;
            _pd.isDestroyable = true;
            _pd.isSlidableSide = false;
            _pd.isSplashHitable = false;
            _pd.hasMatchCondition = false;
            _pd.hasPerformPower = false;
            _pd.retainmentTime = 0.0f;
            _pd.destroyStartDelay = 0.0f;
            _pd.startDelay = 0.15f;
            _pd.sequenceDelay = 0.05f;
            _pd.effectTime = 0.15f;
            _pd.imageNames = new string[] { "x_rainbow" };
        }

        else if (_pd is Collect04Piece)
        {
            // Same profile as IcePopPiece; only the image name differs.
            _pd.createScore = 0;
            _pd.destroyScore = 500;
            _pd.isFallable = true;
            _pd.isMatchable = false;
            _pd.ignoreShuffle = true;
            _pd.isDestroyable = false;
            _pd.isSlidableSide = false;
            _pd.isSplashHitable = false;
            _pd.hasMatchCondition = false;
            _pd.hasPerformPower = false;
            _pd.retainmentTime = 0.0f;
            _pd.destroyStartDelay = 0.0f;
            _pd.startDelay = 0.0f;
            _pd.sequenceDelay = 0.0f;
            _pd.effectTime = 0.15f;
            _pd.imageNames = new string[] { "sinker_4" };
        }

        else if (_pd is Collect05Piece)
        {
            // Same profile as IcePopPiece; only the image name differs.
            _pd.createScore = 0;
            _pd.destroyScore = 500;
            _pd.isFallable = true;
            _pd.isMatchable = false;
            _pd.ignoreShuffle = true;
            _pd.isDestroyable = false;
            _pd.isSlidableSide = false;
            _pd.isSplashHitable = false;
            _pd.hasMatchCondition = false;
            _pd.hasPerformPower = false;
            _pd.retainmentTime = 0.0f;
            _pd.destroyStartDelay = 0.0f;
            _pd.startDelay = 0.0f;
            _pd.sequenceDelay = 0.0f;
            _pd.effectTime = 0.15f;
            _pd.imageNames = new string[] { "sinker_5" };
        }

        else if (_pd is Jollyfish2Piece)
        {
            // Same values as JollyfishPiece and SpiralSnowPiece; only the image name differs.
            _pd.createScore = 0;
            _pd.destroyScore = 75;
            _pd.isFallable = true;
            _pd.isMatchable = false;
            _pd.ignoreShuffle = true;
            _pd.isDestroyable = true;
            _pd.isSlidableSide = false;
            _pd.isSplashHitable = true;
            _pd.hasMatchCondition = false;
            _pd.hasPerformPower = false;
            _pd.retainmentTime = 0.0f;
            _pd.destroyStartDelay = 0.0f;
            _pd.startDelay = 0.0f;
            _pd.sequenceDelay = 0.0f;
            _pd.effectTime = 0.0f;
            _pd.imageNames = new string[] { "multi_blocker_2" };
        }

        else if (_pd is ChocolateCaramelPiece)
        {
            // ChocolateCaramelPiece and SugarCookiePiece share identical values: 10 on
            // destruction, unmatchable, destroyable, splash-hittable and no timings. Only the
            // image name differs.
            _pd.createScore = 0;
            _pd.destroyScore = 10;
            _pd.isFallable = true;
            _pd.isMatchable = false;
            _pd.ignoreShuffle = true;
            _pd.isDestroyable = true;
            _pd.isSlidableSide = false;
            _pd.isSplashHitable = true;
            _pd.hasMatchCondition = false;
            _pd.hasPerformPower = false;
            _pd.retainmentTime = 0.0f;
            _pd.destroyStartDelay = 0.0f;
            _pd.startDelay = 0.0f;
            _pd.sequenceDelay = 0.0f;
            _pd.effectTime = 0.0f;
            _pd.imageNames = new string[] { "increaser_holder" };
        }

        else if (_pd is SugarCookiePiece)
        {
            // Same values as ChocolateCaramelPiece; only the image name differs.
            _pd.createScore = 0;
            _pd.destroyScore = 10;
            _pd.isFallable = true;
            _pd.isMatchable = false;
            _pd.ignoreShuffle = true;
            _pd.isDestroyable = true;
            _pd.isSlidableSide = false;
            _pd.isSplashHitable = true;
            _pd.hasMatchCondition = false;
            _pd.hasPerformPower = false;
            _pd.retainmentTime = 0.0f;
            _pd.destroyStartDelay = 0.0f;
            _pd.startDelay = 0.0f;
            _pd.sequenceDelay = 0.0f;
            _pd.effectTime = 0.0f;
            _pd.imageNames = new string[] { "changertonormalblock" };
        }

        else if (_pd is GlazedPiece)
        {
            // Same values as PenguinPiece except that effectTime is 0.15 instead of 0.0.
            _pd.createScore = 0;
            _pd.destroyScore = 10;
            _pd.isFallable = true;
            _pd.isMatchable = true;
            _pd.ignoreShuffle = true;
            _pd.isDestroyable = true;
            _pd.isSlidableSide = false;
            _pd.isSplashHitable = false;
            _pd.hasMatchCondition = false;
            _pd.hasPerformPower = false;
            _pd.retainmentTime = 0.0f;
            _pd.destroyStartDelay = 0.0f;
            _pd.startDelay = 0.0f;
            _pd.sequenceDelay = 0.0f;
            _pd.effectTime = 0.15f;
            _pd.imageNames = new string[] { "extralife_red", "extralife_yellow", "extralife_green", "extralife_blue", "extralife_purple", "extralife_orange" };
        }

        else if (_pd is GoldPiece)
        {
            // The only piece kind with isFallable false. It is also neither matchable nor
            // destroyable, and it shares ignoreShuffle false with NormalPiece. Its destroyScore of
            // 1000 is second only to Boss4Piece's 5000.
            _pd.createScore = 0;
            _pd.destroyScore = 1000;
            _pd.isFallable = false;
            _pd.isMatchable = false;
            _pd.ignoreShuffle = false;
            _pd.isDestroyable = false;
            _pd.isSlidableSide = false;
            _pd.isSplashHitable = false;
            _pd.hasMatchCondition = false;
            _pd.hasPerformPower = false;
            _pd.retainmentTime = 0.0f;
            _pd.destroyStartDelay = 0.0f;
            _pd.startDelay = 0.0f;
            _pd.sequenceDelay = 0.0f;
            _pd.effectTime = 0.15f;
            _pd.imageNames = new string[] { string.Empty };
        }

        else if (_pd is Boss4Piece)
        {
            // destroyScore 5000 is the highest piece score in this method. The four image names
            // are numbered 1 to 4, not colours, so this array does not follow the six-colour
            // order.
            _pd.createScore = 0;
            _pd.destroyScore = 5000;
            _pd.isFallable = true;
            _pd.isMatchable = false;
            _pd.ignoreShuffle = true;
            _pd.isDestroyable = false;
            _pd.isSlidableSide = false;
            _pd.isSplashHitable = false;
            _pd.hasMatchCondition = false;
            _pd.hasPerformPower = false;
            _pd.retainmentTime = 0.0f;
            _pd.destroyStartDelay = 0.0f;
            _pd.startDelay = 0.0f;
            _pd.sequenceDelay = 0.0f;
            _pd.effectTime = 0.0f;
            _pd.imageNames = new string[] { "boss_1", "boss_2", "boss_3", "boss_4" };
        }

        else if (_pd is CocoaMarshmallowPiece)
        {
            // Unmatchable and splash-hittable like the blocker kinds above, but with destroyScore
            // 100 and four image names instead of one.
            _pd.createScore = 0;
            _pd.destroyScore = 100;
            _pd.isFallable = true;
            _pd.isMatchable = false;
            _pd.ignoreShuffle = true;
            _pd.isDestroyable = true;
            _pd.isSlidableSide = false;
            _pd.isSplashHitable = true;
            _pd.hasMatchCondition = false;
            _pd.hasPerformPower = false;
            _pd.retainmentTime = 0.0f;
            _pd.destroyStartDelay = 0.0f;
            _pd.startDelay = 0.0f;
            _pd.sequenceDelay = 0.0f;
            _pd.effectTime = 0.0f;
            _pd.imageNames = new string[] { "movingmole_hole", "movingmole_field", "movingmole_closemouth", "movingmole_openmouth" };
        }

        else if (_pd is TwotwoPiece)
        {
            // Has the same createScore of 60 as the line pieces. It is the only piece kind with a
            // non-zero retainmentTime (0.1), and it also sets destroyStartDelay to 0.1.
            _pd.createScore = 60;
            _pd.destroyScore = 10;
            _pd.isFallable = true;
            _pd.isMatchable = true;
            _pd.ignoreShuffle = true;
            _pd.isDestroyable = true;
            _pd.isSlidableSide = false;
            _pd.isSplashHitable = false;
            _pd.hasMatchCondition = true;
            _pd.hasPerformPower = false;
            _pd.retainmentTime = 0.1f;
            _pd.destroyStartDelay = 0.1f;
            _pd.startDelay = 0.15f;
            _pd.sequenceDelay = 0.05f;
            _pd.effectTime = 0.15f;
            _pd.imageNames = new string[] { "twotwo_red", "twotwo_yellow", "twotwo_green", "twotwo_blue", "twotwo_purple", "twotwo_orange" };
        }
    }



    /// <summary>
    /// Uses the same dispatch pattern as SetPieceValue: the first matching 'is' test wins, and null
    /// or an unlisted type leaves the object unchanged. Every branch assigns the same five members
    /// (isFront, hasNoSkin, hasDefaultPanel, destroyScore and imageNames), each time with a newly
    /// allocated array.
    /// </summary>
    public static void SetPanelValue(PanelDefinition _pd)
    {

        if (_pd is BasicPanel)
        {
            // BasicPanel and InvisibleObstructionPanel are the only panels with hasNoSkin true.
            // The "null" in this array is an ordinary four-letter string, so the array holds one
            // non-null element rather than a null reference.
            _pd.isFront = false;
            _pd.hasNoSkin = true;
            _pd.hasDefaultPanel = true;
            _pd.destroyScore = 0;
            _pd.imageNames = new string[] { "null" };
        }

        else if (_pd is EmptyPanel)
        {
            // All three flags differ from BasicPanel: hasNoSkin and hasDefaultPanel are false
            // here, and the image is a real name instead of "null".
            _pd.isFront = false;
            _pd.hasNoSkin = false;
            _pd.hasDefaultPanel = false;
            _pd.destroyScore = 0;
            _pd.imageNames = new string[] { "default_panel" };
        }

        else if (_pd is InvisibleObstructionPanel)
        {
            _pd.isFront = false;
            _pd.hasNoSkin = true;
            _pd.hasDefaultPanel = false;
            _pd.destroyScore = 0;
            // A zero-length array, unlike the one-element "null" arrays elsewhere. There is no
            // element 0 to read, so any code using imageNames[0] on this panel would go out of
            // range.
            _pd.imageNames = new string[] { };
        }

        else if (_pd is CreatorPanel)
        {
            // CreatorPanel and CreatorPiecePanel receive identical values. They are the only
            // panels with isFront true and hasDefaultPanel false; every other isFront panel also
            // gets a default panel.
            _pd.isFront = true;
            _pd.hasNoSkin = false;
            _pd.hasDefaultPanel = false;
            _pd.destroyScore = 0;
            _pd.imageNames = new string[] { "null" };
        }

        else if (_pd is CreatorPiecePanel)
        {
            _pd.isFront = true;
            _pd.hasNoSkin = false;
            _pd.hasDefaultPanel = false;
            _pd.destroyScore = 0;
            _pd.imageNames = new string[] { "null" };
        }

        else if (_pd is FrostPanel)
        {
            // isFront true with a default panel, 50 on destruction, and two image names numbered 1
            // and 2.
            _pd.isFront = true;
            _pd.hasNoSkin = false;
            _pd.hasDefaultPanel = true;
            _pd.destroyScore = 50;
            _pd.imageNames = new string[] { "covered_blocker_1", "covered_blocker_2" };
        }

        else if (_pd is SnowPanel)
        {
            // Six image names numbered 1 to 6; these are not colour variants. destroyScore is 50.
            _pd.isFront = false;
            _pd.hasNoSkin = false;
            _pd.hasDefaultPanel = true;
            _pd.destroyScore = 50;
            _pd.imageNames = new string[] { "fixed_multi_blocker_1", "fixed_multi_blocker_2", "fixed_multi_blocker_3", "fixed_multi_blocker_4", "fixed_multi_blocker_5", "fixed_multi_blocker_6" };
        }

        else if (_pd is CaramelPanel)
        {
            // 100 on destruction with three image names numbered 1 to 3. Only ColorIcingPanel
            // matches this score, and only CagePanel and the ColorPie panels score higher.
            _pd.isFront = false;
            _pd.hasNoSkin = false;
            _pd.hasDefaultPanel = true;
            _pd.destroyScore = 100;
            _pd.imageNames = new string[] { "increaser_1", "increaser_2", "increaser_3" };
        }

        else if (_pd is LockedPanel)
        {
            // isFront true with a default panel and 60 on destruction, using a single image name.
            _pd.isFront = true;
            _pd.hasNoSkin = false;
            _pd.hasDefaultPanel = true;
            _pd.destroyScore = 60;
            _pd.imageNames = new string[] { "lock" };
        }

        else if (_pd is CagePanel)
        {
            // isFront true, with 120 on destruction and three numbered image names. 120 is the
            // highest panel score apart from ColorPie5 and ColorPie6.
            _pd.isFront = true;
            _pd.hasNoSkin = false;
            _pd.hasDefaultPanel = true;
            _pd.destroyScore = 120;
            _pd.imageNames = new string[] { "cage_1", "cage_2", "cage_3" };
        }

        else if (_pd is FactoryPanel)
        {
            // FactoryPanel and CavePanel share identical flags and a zero score; only their single
            // image name differs.
            _pd.isFront = false;
            _pd.hasNoSkin = false;
            _pd.hasDefaultPanel = true;
            _pd.destroyScore = 0;
            _pd.imageNames = new string[] { "increaser_creator" };
        }

        else if (_pd is CavePanel)
        {
            _pd.isFront = false;
            _pd.hasNoSkin = false;
            _pd.hasDefaultPanel = true;
            _pd.destroyScore = 0;
            _pd.imageNames = new string[] { "boss_bg_1" };
        }

        else if (_pd is CreatorBombPanel)
        {
            // The six branches from CreatorBombPanel through CreatorIcecreamSpiralPanel receive
            // identical values: isFront true, a default panel and zero score. Only the single
            // image name differs.
            _pd.isFront = true;
            _pd.hasNoSkin = false;
            _pd.hasDefaultPanel = true;
            _pd.destroyScore = 0;
            _pd.imageNames = new string[] { "movebomb_creator" };
        }

        else if (_pd is CreatorSpiralPanel)
        {
            _pd.isFront = true;
            _pd.hasNoSkin = false;
            _pd.hasDefaultPanel = true;
            _pd.destroyScore = 0;
            _pd.imageNames = new string[] { "blocker_creator" };
        }

        else if (_pd is CreatorIcecreamPanel)
        {
            _pd.isFront = true;
            _pd.hasNoSkin = false;
            _pd.hasDefaultPanel = true;
            _pd.destroyScore = 0;
            _pd.imageNames = new string[] { "sinker_creator" };
        }

        else if (_pd is CreatorSpiralBombPanel)
        {
            _pd.isFront = true;
            _pd.hasNoSkin = false;
            _pd.hasDefaultPanel = true;
            _pd.destroyScore = 0;
            _pd.imageNames = new string[] { "blocker_n_movebomb_creator" };
        }

        else if (_pd is CreatorIcecreamBombPanel)
        {
            _pd.isFront = true;
            _pd.hasNoSkin = false;
            _pd.hasDefaultPanel = true;
            _pd.destroyScore = 0;
            _pd.imageNames = new string[] { "sinker_n_movebomb_creator" };
        }

        else if (_pd is CreatorIcecreamSpiralPanel)
        {
            _pd.isFront = true;
            _pd.hasNoSkin = false;
            _pd.hasDefaultPanel = true;
            _pd.destroyScore = 0;
            _pd.imageNames = new string[] { "sinker_n_blocker_creator" };
        }

        else if (_pd is CakePanelA)
        {
            // The four CakePanel and four BurstCakePanel branches share identical flags and 50 on
            // destruction. Each has three image names: a base name, then the same name with _1 and
            // _2 appended.
            _pd.isFront = false;
            _pd.hasNoSkin = false;
            _pd.hasDefaultPanel = true;
            _pd.destroyScore = 50;
            _pd.imageNames = new string[] { "big_blocker_a", "big_blocker_a_1", "big_blocker_a_2" };
        }

        else if (_pd is CakePanelB)
        {
            _pd.isFront = false;
            _pd.hasNoSkin = false;
            _pd.hasDefaultPanel = true;
            _pd.destroyScore = 50;
            _pd.imageNames = new string[] { "big_blocker_b", "big_blocker_b_1", "big_blocker_b_2" };
        }

        else if (_pd is CakePanelC)
        {
            _pd.isFront = false;
            _pd.hasNoSkin = false;
            _pd.hasDefaultPanel = true;
            _pd.destroyScore = 50;
            _pd.imageNames = new string[] { "big_blocker_c", "big_blocker_c_1", "big_blocker_c_2" };
        }

        else if (_pd is CakePanelD)
        {
            _pd.isFront = false;
            _pd.hasNoSkin = false;
            _pd.hasDefaultPanel = true;
            _pd.destroyScore = 50;
            _pd.imageNames = new string[] { "big_blocker_d", "big_blocker_d_1", "big_blocker_d_2" };
        }

        else if (_pd is BurstCakePanelA)
        {
            // Same values as the CakePanel branches; only the image-name prefix differs.
            _pd.isFront = false;
            _pd.hasNoSkin = false;
            _pd.hasDefaultPanel = true;
            _pd.destroyScore = 50;
            _pd.imageNames = new string[] { "big_burst_blocker_a", "big_burst_blocker_a_1", "big_burst_blocker_a_2" };
        }

        else if (_pd is BurstCakePanelB)
        {
            _pd.isFront = false;
            _pd.hasNoSkin = false;
            _pd.hasDefaultPanel = true;
            _pd.destroyScore = 50;
            _pd.imageNames = new string[] { "big_burst_blocker_b", "big_burst_blocker_b_1", "big_burst_blocker_b_2" };
        }

        else if (_pd is BurstCakePanelC)
        {
            _pd.isFront = false;
            _pd.hasNoSkin = false;
            _pd.hasDefaultPanel = true;
            _pd.destroyScore = 50;
            _pd.imageNames = new string[] { "big_burst_blocker_c", "big_burst_blocker_c_1", "big_burst_blocker_c_2" };
        }

        else if (_pd is BurstCakePanelD)
        {
            _pd.isFront = false;
            _pd.hasNoSkin = false;
            _pd.hasDefaultPanel = true;
            _pd.destroyScore = 50;
            _pd.imageNames = new string[] { "big_burst_blocker_d", "big_burst_blocker_d_1", "big_burst_blocker_d_2" };
        }

        else if (_pd is ColorIcingPanel)
        {
            // Six image names in the same red-to-orange order as the coloured pieces, with 100 on
            // destruction.
            _pd.isFront = false;
            _pd.hasNoSkin = false;
            _pd.hasDefaultPanel = true;
            _pd.destroyScore = 100;
            _pd.imageNames = new string[] { "color_match_blocker_red", "color_match_blocker_yellow", "color_match_blocker_green", "color_match_blocker_blue", "color_match_blocker_purple", "color_match_blocker_orange" };
        }

        else if (_pd is ColorChangerPanel)
        {
            _pd.isFront = false;
            _pd.hasNoSkin = false;
            _pd.hasDefaultPanel = true;
            _pd.destroyScore = 0;
            _pd.imageNames = new string[] { "color_changer" };
        }

        else if (_pd is ColorPie5)
        {
            // ColorPie5 and ColorPie6 differ only in destroyScore (5000 and 6000), the two highest
            // panel scores. Each has the "null" string as its only image name.
            _pd.isFront = false;
            _pd.hasNoSkin = false;
            _pd.hasDefaultPanel = true;
            _pd.destroyScore = 5000;
            _pd.imageNames = new string[] { "null" };
        }

        else if (_pd is ColorPie6)
        {
            _pd.isFront = false;
            _pd.hasNoSkin = false;
            _pd.hasDefaultPanel = true;
            _pd.destroyScore = 6000;
            _pd.imageNames = new string[] { "null" };
        }

        else if (_pd is LavaCakePlatePanel)
        {
            // No score and the "null" string as its only image name; otherwise the same flags as
            // the other non-front panels that have a default panel.
            _pd.isFront = false;
            _pd.hasNoSkin = false;
            _pd.hasDefaultPanel = true;
            _pd.destroyScore = 0;
            _pd.imageNames = new string[] { "null" };
        }

        else if (_pd is SwitchPanel)
        {
            // Six image names in the shared colour order with zero score, so index 0 is red
            // through index 5 orange, as for the coloured pieces.
            _pd.isFront = false;
            _pd.hasNoSkin = false;
            _pd.hasDefaultPanel = true;
            _pd.destroyScore = 0;
            _pd.imageNames = new string[] { "position_switcher_red", "position_switcher_yellow", "position_switcher_green", "position_switcher_blue", "position_switcher_purple", "position_switcher_orange" };
        }

        else if (_pd is CreatorPieceGlassPanel)
        {
            // Unlike the Creator panels from CreatorBombPanel through CreatorIcecreamSpiralPanel,
            // isFront is false here, although it still has a default panel.
            _pd.isFront = false;
            _pd.hasNoSkin = false;
            _pd.hasDefaultPanel = true;
            _pd.destroyScore = 0;
            _pd.imageNames = new string[] { "fixed_block_creator" };
        }

        else if (_pd is PancakeFountainPlatePanel)
        {
            // 50 on destruction while keeping only the "null" string as its image name.
            _pd.isFront = false;
            _pd.hasNoSkin = false;
            _pd.hasDefaultPanel = true;
            _pd.destroyScore = 50;
            _pd.imageNames = new string[] { "null" };
        }

        else if (_pd is GlazerPanel)
        {
            // GlazerPanel and JamJarPanel share identical flags and a zero score; only their
            // single image name differs.
            _pd.isFront = false;
            _pd.hasNoSkin = false;
            _pd.hasDefaultPanel = true;
            _pd.destroyScore = 0;
            _pd.imageNames = new string[] { "double_life_panel" };
        }

        else if (_pd is JamJarPanel)
        {
            _pd.isFront = false;
            _pd.hasNoSkin = false;
            _pd.hasDefaultPanel = true;
            _pd.destroyScore = 0;
            _pd.imageNames = new string[] { "JamJar" };
        }

        else if (_pd is LockedChestPanel)
        {
            // LockedChestPanel, StarFruitTreePanel and the five chest-key and macaroon Creator
            // branches further down receive identical values. All three flags are false, the score
            // is zero and the image array is empty.
            _pd.isFront = false;
            _pd.hasNoSkin = false;
            _pd.hasDefaultPanel = false;
            _pd.destroyScore = 0;
            _pd.imageNames = new string[] { };
        }

        else if (_pd is StarFruitTreePanel)
        {
            _pd.isFront = false;
            _pd.hasNoSkin = false;
            _pd.hasDefaultPanel = false;
            _pd.destroyScore = 0;
            _pd.imageNames = new string[] { };
        }

        else if (_pd is LandPanel)
        {
            // The only isFront panel outside the Creator and cage-like group, with a default panel
            // and 50 on destruction.
            _pd.isFront = true;
            _pd.hasNoSkin = false;
            _pd.hasDefaultPanel = true;
            _pd.destroyScore = 50;
            _pd.imageNames = new string[] { "HiddenBlockCover" };
        }

        else if (_pd is BossWitchPanel)
        {
            // BossWitchPanel and Boss1Panel through Boss6Panel, seven panels in all, receive
            // exactly the same values, including the same single image name.
            _pd.isFront = false;
            _pd.hasNoSkin = false;
            _pd.hasDefaultPanel = true;
            _pd.destroyScore = 0;
            _pd.imageNames = new string[] { "yeti_bg_01" };
        }

        else if (_pd is Boss1Panel)
        {
            _pd.isFront = false;
            _pd.hasNoSkin = false;
            _pd.hasDefaultPanel = true;
            _pd.destroyScore = 0;
            _pd.imageNames = new string[] { "yeti_bg_01" };
        }

        else if (_pd is Boss2Panel)
        {
            _pd.isFront = false;
            _pd.hasNoSkin = false;
            _pd.hasDefaultPanel = true;
            _pd.destroyScore = 0;
            _pd.imageNames = new string[] { "yeti_bg_01" };
        }

        else if (_pd is Boss3Panel)
        {
            _pd.isFront = false;
            _pd.hasNoSkin = false;
            _pd.hasDefaultPanel = true;
            _pd.destroyScore = 0;
            _pd.imageNames = new string[] { "yeti_bg_01" };
        }

        else if (_pd is Boss4Panel)
        {
            _pd.isFront = false;
            _pd.hasNoSkin = false;
            _pd.hasDefaultPanel = true;
            _pd.destroyScore = 0;
            _pd.imageNames = new string[] { "yeti_bg_01" };
        }

        else if (_pd is Boss5Panel)
        {
            _pd.isFront = false;
            _pd.hasNoSkin = false;
            _pd.hasDefaultPanel = true;
            _pd.destroyScore = 0;
            _pd.imageNames = new string[] { "yeti_bg_01" };
        }

        else if (_pd is Boss6Panel)
        {
            _pd.isFront = false;
            _pd.hasNoSkin = false;
            _pd.hasDefaultPanel = true;
            _pd.destroyScore = 0;
            _pd.imageNames = new string[] { "yeti_bg_01" };
        }

        else if (_pd is CreatorChestKeyPanel)
        {
            // Same values as LockedChestPanel, including the zero-length image array.
            _pd.isFront = false;
            _pd.hasNoSkin = false;
            _pd.hasDefaultPanel = false;
            _pd.destroyScore = 0;
            _pd.imageNames = new string[] { };
        }

        else if (_pd is CreatorBombChestKeyPanel)
        {
            _pd.isFront = false;
            _pd.hasNoSkin = false;
            _pd.hasDefaultPanel = false;
            _pd.destroyScore = 0;
            _pd.imageNames = new string[] { };
        }

        else if (_pd is CreatorMacaroonPanel)
        {
            _pd.isFront = false;
            _pd.hasNoSkin = false;
            _pd.hasDefaultPanel = false;
            _pd.destroyScore = 0;
            _pd.imageNames = new string[] { };
        }

        else if (_pd is CreatorMacaroonIcecreamPanel)
        {
            _pd.isFront = false;
            _pd.hasNoSkin = false;
            _pd.hasDefaultPanel = false;
            _pd.destroyScore = 0;
            _pd.imageNames = new string[] { };
        }

        else if (_pd is CreatorMacaroonBombPanel)
        {
            _pd.isFront = false;
            _pd.hasNoSkin = false;
            _pd.hasDefaultPanel = false;
            _pd.destroyScore = 0;
            _pd.imageNames = new string[] { };
        }

        else if (_pd is CookieCutterPanel)
        {
            // A default panel with 10 on destruction, the lowest non-zero panel score here.
            _pd.isFront = false;
            _pd.hasNoSkin = false;
            _pd.hasDefaultPanel = true;
            _pd.destroyScore = 10;
            _pd.imageNames = new string[] { "CookieCutter" };
        }

        else if (_pd is PortalA)
        {
            // PortalA and PortalB are identical. They have the same flags as EmptyPanel, but their
            // only image name is the "null" string.
            _pd.isFront = false;
            _pd.hasNoSkin = false;
            _pd.hasDefaultPanel = false;
            _pd.destroyScore = 0;
            _pd.imageNames = new string[] { "null" };
        }

        else if (_pd is PortalB)
        {
            _pd.isFront = false;
            _pd.hasNoSkin = false;
            _pd.hasDefaultPanel = false;
            _pd.destroyScore = 0;
            _pd.imageNames = new string[] { "null" };
        }
    }
}
