using System;
using eltaLix.SongInfoService;
using Xunit;

namespace eltaLix.Tests
{
    // Starts the stand-in server on the address that App.config gives the song service.
    public class ServerFixture : IDisposable
    {
        public readonly SongServer.SongServer Server = new SongServer.SongServer(AppDomain.CurrentDomain.BaseDirectory);
        public readonly Uri BaseUri = new Uri(new AppSoapClient().Endpoint.Address.Uri.GetLeftPart(UriPartial.Authority) + "/");

        public ServerFixture()
        {
            Server.Start(BaseUri.ToString());
        }

        public void Dispose()
        {
            Server.Stop();
        }
    }

    [CollectionDefinition("server")]
    public class ServerCollection : ICollectionFixture<ServerFixture>
    {
    }
}
