using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Xunit;
using Camera = Telnobex.Presentation.DomainTypes.Camera;
using Vec = Telnobex.Geometry.DomainTypes.Vec;
using VecI = Telnobex.Common.DomainTypes.VecI;

namespace Telnobex.Tests
{
    /// <summary>
    /// A GraphicsDevice as the program gets it: from a MonoGame Game with a GraphicsDeviceManager,
    /// after its first frame (a window: run under xvfb-run).
    /// </summary>
    public sealed class GraphicsFixture : IDisposable
    {
        public readonly Microsoft.Xna.Framework.Game Game = new Microsoft.Xna.Framework.Game();

        public GraphicsFixture()
        {
            new GraphicsDeviceManager(Game);
            Game.RunOneFrame();
        }

        public GraphicsDevice GraphicsDevice => Game.GraphicsDevice;

        public void Dispose() => Game.Dispose();
    }

    /// <summary>Test classes that open a MonoGame window share this collection, so no two windows are open at once.</summary>
    [CollectionDefinition("MonoGame")]
    public class MonoGameCollection { }

    [Collection("MonoGame")]
    public class PresentationTests : IClassFixture<GraphicsFixture>
    {
        readonly GraphicsFixture graphics;

        public PresentationTests(GraphicsFixture graphics) => this.graphics = graphics;

        static readonly VecI Resolution = new VecI(800, 600);

        // The camera's offset is shown at the centre of the world view, the upper 77% of the
        // screen above the HUD (where Renderer.drawModel centres it too).
        [Fact]
        public void The_centre_of_the_view_is_the_camera_offset_at_any_scale()
        {
            const double scale = 3.5;
            var camera = new Camera(new Vec(1234.5, -321.0), scale, scale, 1.0);

            var centre = Presentation.Camera.screenToWorld(new VecI(400, 231), Resolution, camera);

            Assert.Equal(1234.5, centre.x, 9);
            Assert.Equal(-321.0, centre.y, 9);
            var (topLeft, bottomRight) = Presentation.Camera.screenToWorldRect(new VecI(0, 0), Resolution, Resolution, camera);
            Assert.InRange(camera.Offset.x, topLeft.x, bottomRight.x);
            Assert.InRange(camera.Offset.y, topLeft.y, bottomRight.y);
        }

        [Fact]
        public void An_explosion_particle_is_dead_after_its_lifetime_and_not_before()
        {
            var random = new Common.Random(new System.Random(1));
            Presentation.DomainTypes.IResourceManager assets = new Presentation.ResourceManager(graphics.GraphicsDevice);
            var particle = Presentation.Particle.explosion(random, assets.Texture("Square-Particle"), Color.Red, new Vec(10.0, 20.0), 100.0, 0.3).First();
            var step = new Common.DomainTypes.UpdateInfo(0.25, random);

            particle = Presentation.Particle.update(step, particle);
            Assert.False(Presentation.Particle.dead(particle));

            particle = Presentation.Particle.update(step, particle);
            Assert.True(Presentation.Particle.dead(particle));
        }
    }
}
