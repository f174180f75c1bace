/*
 * Mutable pixel position of one sprite, moved every frame.
 */
namespace gl_sprite
{
    class vlocka
    {
        public vlocka() { }

        public float _x;
        public float _y;
    }
}
