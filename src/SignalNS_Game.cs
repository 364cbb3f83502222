/*
 * Declares the Zenject signals for level completion, failure, pause, tutorial, rating prompt and
 * the key and star images; only the key notification carries a string argument.
 */
using Zenject;


public class SGN_UpdateGameStarImage : Signal<SGN_UpdateGameStarImage>{}

public class SGN_UpdateGameKeyImage : Signal<SGN_UpdateGameKeyImage>{}

public class SGN_ShowGameKeyNotification : Signal<string, SGN_ShowGameKeyNotification>{}

public class SGN_GameLevelCompleted : Signal<SGN_GameLevelCompleted>{}

public class SGN_GameLevelFailed : Signal<SGN_GameLevelFailed>{}

public class SGN_GameLevelPause : Signal<SGN_GameLevelPause>{}

public class SGN_ShowTutorial : Signal<SGN_ShowTutorial>{}

public class SGN_RateUs : Signal<SGN_RateUs> { }
