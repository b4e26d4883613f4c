namespace SlidingMenu { class Placeholder {} }
