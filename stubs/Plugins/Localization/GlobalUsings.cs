/*
 * The game names Language and LanguageCode bare in most files and through using aliases in a few;
 * importing the namespace everywhere serves both (an alias wins over an imported namespace).
 */
global using Prime31.Localization;
