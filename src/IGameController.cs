/*
 * Callbacks that a game mode receives when a game starts and ends.
 */
using UnityEngine;

interface IGameController
{
    void OnGameStart();
    void OnGameOver(GamePlayer player);
}
