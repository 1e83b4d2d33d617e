/*
 * The buy popup's and the boosters' item type is REWARD_ITEM_TYPE (CommonEnum.cs) under another
 * name: the same items in the same order (the buy popup's price and count tables follow it), whose
 * lower-case name is the wallet id.
 */
global using BOOST_ITEM_TYPE = REWARD_ITEM_TYPE;
