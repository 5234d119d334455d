namespace eltaLix
{
    /// <summary>
    /// 媒体播放状态，由 MediaElementEx 的 Ex 方法记录
    /// </summary>
    enum PlayState
    {
        play,
        pause,
        stop,
        close
    }
}
