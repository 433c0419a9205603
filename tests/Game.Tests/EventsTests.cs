/*
 * Starts a project context with an installer that binds EventSubscriptions and EventPublisher,
 * then uses their static calls to check that a Ping reaches PingHandler only while it is added.
 * PingHandler records each received Value in a static list, which the assertion reads.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;
using Zenject;

namespace Game.Tests
{
    [Collection("Engine")]
    public class EventsTests
    {
        public class Ping
        {
            public int Value;
        }

        public class PingHandler : IEventHandler<Ping>
        {
            /// <summary>
            /// Static so the test can read what was handled without holding the handler instance.
            /// </summary>
            public static readonly List<int> Seen = new List<int>();

            public void Handle(Ping eventMessage)
            {
                Seen.Add(eventMessage.Value);
            }
        }

        // Binds the event classes the way GlobalInstaller does.
        public class EventsInstaller : Installer<EventsInstaller>
        {
            public override void InstallBindings()
            {
                Container.BindAllInterfacesToSingle<EventSubscriptions>();
                Container.BindAllInterfacesToSingle<EventPublisher>();
            }
        }

        [Fact]
        public void PublishReachesAnAddedHandlerUntilItIsRemoved()
        {
            PlayerLoop.Reset();
            var context = SceneContext.RunProject(new MonoInstaller[0], new[] { typeof(EventsInstaller) });

            EventSubscriptions.Add<PingHandler>();
            EventPublisher.Publish(new Ping { Value = 1 });
            EventSubscriptions.Remove<PingHandler>();
            // Published after the removal, so Value 2 must be absent from Seen.
            EventPublisher.Publish(new Ping { Value = 2 });

            Assert.Equal(new[] { 1 }, PingHandler.Seen);
            Object.DestroyImmediate(context.gameObject);
        }
    }
}
